/*
 * Gives a global.asax application class logging for application start and end, session start and
 * end, and unhandled errors, each through a new SlingshotLog named Slingshot. WebDataProvider is
 * the deferred value SlingshotLog puts in the thread context; when an event is rendered, it reads
 * an identifier from the current request's Items.
 */
using System;
using System.Web;
using log4net;

namespace Slingshot.Logging.Web
{
    /// <summary>
    /// General library class to add logging items to the global.asax page
    /// </summary>
    public abstract class AGlobal : HttpApplication
    {
        protected void Application_Error(object sender, EventArgs e)
        {
            try
            {
                Exception ex = Server.GetLastError();
                // Checked on Context because the Session property throws when the request has no
                // session state.
                if (Context.Session != null)
                    Session["Error"] = ex;

                var log = new SlingshotLog("Slingshot");
                log.Error("Unhandled error caught in Global.asax", ex);
            }
            catch (Exception eLog)
            {
                // Any failure while recording the error is swallowed, so the error handler raises
                // nothing of its own.
                ;
            }
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            var log = new SlingshotLog("Slingshot");
            log.Info("Session started");
        }

        protected void Session_End(object sender, EventArgs e)
        {
            var log = new SlingshotLog("Slingshot");
            log.Info("Session ended");
        }

        protected void Application_Start(object sender, EventArgs e)
        {
            var log = new SlingshotLog("Slingshot");
            log.Info("Application Started");
        }

        protected void Application_End(object sender, EventArgs e)
        {
            var log = new SlingshotLog("Slingshot");
            log.Info("Application Ended");
        }
    }

    public class WebDataProvider
    {
        private string _propertyName;

        public WebDataProvider(string propertyName)
        {
            _propertyName = propertyName;
        }

        public override string ToString()
        {
            if (HttpContext.Current != null)
            {
                // A missing key renders as "0", the same result as outside a request.
                return (HttpContext.Current.Items[_propertyName] ?? 0).ToString();
            }

            return (0).ToString();
        }
    }
}
