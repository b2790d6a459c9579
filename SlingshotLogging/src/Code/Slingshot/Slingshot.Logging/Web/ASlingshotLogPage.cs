/*
 * Base page whose protected setters store identifiers in HttpContext.Current.Items for the current
 * request. A deferred provider in the log4net thread context reads them back when an event is
 * rendered. Page_Init installs a LogDataProvider for each of seven properties only where the
 * thread context holds none, so providers or values SlingshotLog already placed are kept.
 */
using System.Web;
using System.Web.UI;
using log4net;
using log4net.Core;

namespace Slingshot.Logging.Web
{
    public abstract class ASlingshotLogPage : Page
    {
        protected int PartyID
        {
            set
            {
                // Needs a live request: outside one, HttpContext.Current is null and this line
                // throws.
                HttpContext.Current.Items["PartyID"] = value;
            }
        }

        protected int ModemID
        {
            set
            {
                HttpContext.Current.Items["ModemID"] = value;
            }
        }

        protected int TargetPartyID
        {
            set
            {
                HttpContext.Current.Items["TargetPartyID"] = value;
            }
        }

        protected int BaseStationID
        {
            set
            {
                HttpContext.Current.Items["BaseStationID"] = value;
            }
        }

        protected int CORSNetworkID
        {
            set
            {
                HttpContext.Current.Items["CORSNetworkID"] = value;
            }
        }

        protected int DeviceID
        {
            set
            {
                HttpContext.Current.Items["DeviceID"] = value;
            }
        }

        protected int ServerID
        {
            set
            {
                HttpContext.Current.Items["ServerID"] = value;
            }
        }

        /// <summary>
        /// Private and parameterless; it relies on ASP.NET's automatic wiring of methods named
        /// Page_Init.
        /// </summary>
        private void Page_Init()
        {
            string[] properties = new[] { "PartyID", "DeviceID", "TargetPartyID", "ModemID", "BaseStationID", "CORSNetworkID", "ServerID" };

            for (int i = 0; i < properties.Length; i++)
            {
                if (ThreadContext.Properties[properties[i]] == null)
                {
                    ThreadContext.Properties[properties[i]] = new LogDataProvider(properties[i]);
                }
            }
        }

        protected class LogDataProvider
        {
            private string _propertyName;

            public LogDataProvider(string propertyName)
            {
                _propertyName = propertyName;
            }

            public override string ToString()
            {
                if (HttpContext.Current != null)
                {
                    // Read at render time, so a value set after the provider was installed still
                    // appears; an absent key gives "0".
                    return (HttpContext.Current.Items[_propertyName] ?? 0).ToString();
                }

                return (0).ToString();
            }
        }
    }
}
