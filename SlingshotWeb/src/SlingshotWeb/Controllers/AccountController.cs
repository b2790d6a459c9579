/*
 * Logs a user on by checking the posted userName and password with forms authentication. On
 * failure it shows the view again; on success it sets a persistent cookie and redirects.
 */
using System.Web.Mvc;
using System.Web.Security;

namespace Slingshot.Web.Controllers {
    public class AccountController : BaseController {

        public ActionResult Logon() {
            if (!FormsAuthentication.Authenticate(Request.Form["userName"], Request.Form["password"])) {
                return View();
            }
            FormsAuthentication.SetAuthCookie(Request.Form["userName"], true);

            return RedirectToAction("Index", "AsApplied");

        }
    }
}
