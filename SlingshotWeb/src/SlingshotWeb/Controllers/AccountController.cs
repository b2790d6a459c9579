using System.Web.Mvc;
using System.Web.Security;

namespace Slingshot.Web.Controllers {
    public class AccountController : BaseController {

        public ActionResult Logon() {
            string redirect = Request.QueryString["ReturnUrl"];
            if (!FormsAuthentication.Authenticate(Request.Form["userName"], Request.Form["password"])) {
                return View();
            }
            FormsAuthentication.SetAuthCookie(Request.Form["userName"], true);

            return RedirectToAction("Index", "AsApplied");

        }
    }
}
