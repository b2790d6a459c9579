/*
 * Base for the site's controllers. It holds party, language and token values on each instance and
 * renders the navigation menu from an item tree built in code.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Slingshot.Domain;

namespace Slingshot.Web.Controllers {
    public class BaseController : Controller {
        private int _partyId;

        public int PartyId {
            get {
                return _partyId;
            }
            set {
                _partyId = value;
            }
        }

        public string Language { get; set; }
        public string Token { get; set; }

        public ActionResult Menu() {

            List<MenuItem> list = new List<MenuItem>();
            MenuItem mu0 = new MenuItem();
            mu0.Text = "MANAGE";
            // The child's ParentId points at this ID (1), which is how the tree links a child to
            // its parent.
            mu0.ID = 1;
            mu0.MenuItemID = 0;
            mu0.ParentId = 0;
            mu0.Sequence = 10;
            mu0.Children = null;

            List<MenuItem> ch1 = new List<MenuItem>();
            MenuItem mi = new MenuItem();
            mi.Text = "Status of Device Created Files";
            mi.ID = 13;
            mi.MenuItemID = 7;
            mi.ParentId = mu0.ID;
            mi.Sequence = 10;
            mi.Children = new List<MenuItem>();
            // The same child instance is added six times, so all entries share one object and
            // changing one changes all six.
            ch1.Add(mi);
            ch1.Add(mi);
            ch1.Add(mi);
            ch1.Add(mi);
            ch1.Add(mi);
            ch1.Add(mi);

            mu0.Children = ch1;
            // The top item is likewise added four times by reference.
            list.Add(mu0);
            list.Add(mu0);
            list.Add(mu0);
            list.Add(mu0);

            return View("Menu", list);

        }
    }
}
