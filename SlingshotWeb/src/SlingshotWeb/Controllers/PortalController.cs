/*
 * Renders the default view for the portal's Index action.
 */
using System.Web.Mvc;

namespace Slingshot.Web.Controllers {
    public class PortalController : BaseController {

        public ActionResult Index() {
            return View();
        }
    }
}
