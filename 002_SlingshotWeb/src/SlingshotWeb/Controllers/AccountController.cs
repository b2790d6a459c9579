using System.Web.Mvc;
using System.Web.Security;

namespace Slingshot.Web.Controllers {
    public class AccountController : BaseController {

        public ActionResult Logon() {
            string redirect = Request.QueryString["ReturnUrl"];
            FormsAuthentication.SetAuthCookie("DemoUser", true);

            return RedirectToAction("Index", "AsApplied");

        }
    }
}
