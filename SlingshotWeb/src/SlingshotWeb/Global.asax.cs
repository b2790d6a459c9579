/*
 * Configures the app at start-up: routes first, then a StructureMap-backed controller factory, so
 * every controller is resolved through the container. It also holds the transfer record shown on
 * the As Applied page, whose display properties format its dates.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Slingshot.Web.Mvc;

namespace Slingshot.Web {
    public class MvcApplication : System.Web.HttpApplication {
        public static void RegisterRoutes(RouteCollection routes) {
            // Ignore rules come before the default route because routes are matched in order;
            // these paths go straight to handlers or static files.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("favicon.ico" );
            routes.IgnoreRoute("Content/Images/{*pathInfo}" );
            routes.IgnoreRoute("published/{*pathInfo}" );
            routes.IgnoreRoute("Java/{*pathInfo}" );
            routes.IgnoreRoute("ClientBin/{*pathInfo}" );

            // For example, /AsApplied resolves to AsAppliedController.Index, and an empty path
            // resolves to PortalController.Index.
            routes.MapRoute(
                "Default", // Route name
                "{controller}/{action}/{id}/{section}", // URL with parameters
                new { controller = "Portal", action = "Index", id = UrlParameter.Optional, section = UrlParameter.Optional } // Parameter defaults
            );

        }

        protected void Application_Start() {
            AreaRegistration.RegisterAllAreas();

            RegisterRoutes(RouteTable.Routes);

            ControllerBuilder.Current.SetControllerFactory(typeof (StructureMapControllerFactory));

        }
    }
}
public class AsAppliedFileTransfer {
    public long TechnicalKey { get; set; }
    public string SessionID { get; set; }
    public string DeviceFileName { get; set; }
    public string LocalFileName { get; set; }
    public int? Status { get; set; }
    public DateTime? CreateDateTime { get; set; }
    public DateTime? UpdateDateTime { get; set; }
    public bool? FileDirection { get; set; }
    public string Details { get; set; }
    public string Name { get; set; }
    public int OwnerID { get; set; }
    public int ReportTypeID { get; set; }
    public string FileName { get { return "Dummy filename"; } }
    public DateTime? StartDate { get; set; }
    public string StatusText {
        get {
            return "Completed";
        }
    }
    public string StartDisplayDate {
        get {
            if (!StartDate.HasValue) {
                return "Not available";
            }
            // Gives the day and short month name, then the culture's short time, such as "05 Mar |
            // 2:30 PM".
            return string.Format("{0:dd MMM}", StartDate) + " | " + string.Format("{0:t}", StartDate);
        }
    }
    public string DisplayDate {
        get {
            // There is no null check here: a null CreateDateTime formats as empty text, which
            // gives " | ".
            return string.Format("{0:dd MMM}", CreateDateTime) + " | " + string.Format("{0:t}", CreateDateTime);
        }
    }

}
