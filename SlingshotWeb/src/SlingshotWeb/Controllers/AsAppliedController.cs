/*
 * The Authorize attribute limits the transfer list to signed-in users. The list is ten generated
 * records, each stamped with the current time and a fixed device name.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Slingshot.Web.Controllers {
    [Authorize]
    public class AsAppliedController : BaseController {

        public ActionResult Index() {
            List<AsAppliedFileTransfer> files = new List<AsAppliedFileTransfer>();
            for (int i = 0; i < 10; i++) {
                AsAppliedFileTransfer t = new AsAppliedFileTransfer();
                t.CreateDateTime = DateTime.Now;
                t.DeviceFileName = "Dummy device";
                files.Add(t);
            }
            return View("Index", files);
        }

    }
}
