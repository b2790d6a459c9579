/*
 * Wraps one log4net logger and attaches up to eight identifiers to each event through log4net
 * thread-context properties. Construction first puts each property into its default state: a
 * WebDataProvider inside an ASP.NET request, otherwise 0. It then obtains the logger and loads
 * Log4Net.config with file watching. The plain Debug, Info, Warn and Error methods log with
 * whatever the properties currently hold. The overloads that take a partyID or LogData set the
 * properties, log, and then call Initialize again, so the identifiers do not linger on the thread
 * for later events.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;

namespace Slingshot.Logging
{
    /// <summary>
    /// Library class for .NET Log4Net
    /// </summary>
    public sealed class SlingshotLog
    {
        /// <summary>
        /// Set by the constructor; every logging method writes through it.
        /// </summary>
        private ILog _defaultLog;

        /// <summary>
        /// Write-only setters: values go straight into log4net's per-thread property bag, so they
        /// affect every logger on this thread until Initialize overwrites them.
        /// </summary>
        private int PartyID
        {
            set
            {
                log4net.ThreadContext.Properties["PartyID"] = value;
            }
        }

        private int ModemID
        {
            set
            {
                log4net.ThreadContext.Properties["ModemID"] = value;
            }
        }

        private int TargetPartyID
        {
            set
            {
                log4net.ThreadContext.Properties["TargetPartyID"] = value;
            }
        }

        private int BaseStationID
        {
            set
            {
                log4net.ThreadContext.Properties["BaseStationID"] = value;
            }
        }

        private int CORSNetworkID
        {
            set
            {
                log4net.ThreadContext.Properties["CORSNetworkID"] = value;
            }
        }

        private int DeviceID
        {
            set
            {
                log4net.ThreadContext.Properties["DeviceID"] = value;
            }
        }

        private int ServerID
        {
            set
            {
                log4net.ThreadContext.Properties["ServerID"] = value;
            }
        }

        private int StreamID
        {
            set 
            { 
                log4net.ThreadContext.Properties["StreamID"] = value; 
            }
        }

        public SlingshotLog(string name)
        {
            Initialize();
            _defaultLog = LogManager.GetLogger(name);
            // The relative path resolves against the process's current directory, and
            // ConfigureAndWatch reloads the configuration whenever that file changes; it runs on
            // every construction, after the logger is fetched.
            XmlConfigurator.ConfigureAndWatch(new FileInfo("Log4Net.config"));
        }

        public SlingshotLog(Type type)
        {
            Initialize();
            _defaultLog = LogManager.GetLogger(type);
            XmlConfigurator.ConfigureAndWatch(new FileInfo("Log4Net.config"));
        }

        private void Initialize()
        {
            // StreamID is included here, so all eight properties are reset; the Page_Init methods
            // of the web base classes list only seven.
            string[] properties = new[] { "PartyID", "DeviceID", "TargetPartyID", "ModemID", "BaseStationID", "CORSNetworkID", "ServerID", "StreamID" };

            foreach (string s in properties)
            {
                // Inside a request, each property becomes a WebDataProvider whose ToString is read
                // when log4net renders the event, so it picks up values a page stored in
                // HttpContext.Items. Outside a request it is the number 0. The (object) cast gives
                // the two branches of the conditional a common type.
                log4net.ThreadContext.Properties[s] = System.Web.HttpContext.Current != null ? (object)new Web.WebDataProvider(s) : 0;
            }
        }

        public void Debug(object message)
        {
            _defaultLog.Debug(message);
        }

        public void Debug(object message, int partyID)
        {
            // The property must be set before logging so the event captures it; the Initialize
            // call afterwards restores the defaults, so a later plain Debug on this thread does
            // not reuse this partyID.
            PartyID = partyID;
            Debug(message);
            Initialize();
        }

        public void Debug(object message, LogData logData)
        {
            // Sets all eight identifiers from logData; any field left unset logs as 0 for this
            // event, even if a page stored a value for that identifier in the request.
            SetLogData(logData);
            _defaultLog.Debug(message);
            Initialize();
        }

        public void DebugFormat(string format, params object[] args)
        {
            _defaultLog.DebugFormat(format, args);
        }

        public void DebugFormat(string format, LogData logData, params object[] args)
        {
            SetLogData(logData);
            _defaultLog.DebugFormat(format, args);
            Initialize();
        }

        public void Info(object message)
        {
            _defaultLog.Info(message);
        }

        public void Info(object message, int partyID)
        {
            PartyID = partyID;
            Info(message);
            Initialize();
        }

        public void Info(object message, LogData logData)
        {
            SetLogData(logData);
            _defaultLog.Info(message);
            Initialize();
        }

        public void InfoFormat(string format, params object[] args)
        {
            _defaultLog.InfoFormat(format, args);
        }

        public void InfoFormat(string format, LogData logData, params object[] args)
        {
            SetLogData(logData);
            _defaultLog.InfoFormat(format, args);
            Initialize();
        }

        public void Warn(object message)
        {
            _defaultLog.Warn(message);
        }

        public void Warn(object message, int partyID)
        {
            PartyID = partyID;
            Warn(message);
            Initialize();
        }

        public void Warn(object message, LogData logData)
        {
            SetLogData(logData);
            _defaultLog.Warn(message);
            Initialize();
        }

        public void WarnFormat(string format, params object[] args)
        {
            _defaultLog.WarnFormat(format, args);
        }

        public void WarnFormat(string format, LogData logData, params object[] args)
        {
            SetLogData(logData);
            _defaultLog.WarnFormat(format, args);
            Initialize();
        }

        public void Error(object message)
        {
            _defaultLog.Error(message);
        }

        public void Error(object message, LogData logData)
        {
            SetLogData(logData);
            _defaultLog.Error(message);
            Initialize();
        }

        public void Error(Exception exception)
        {
            // Passes a null message, so the event carries only the exception.
            Error(null, exception);
        }

        public void Error(object message, Exception exception)
        {
            _defaultLog.Error(message, exception);
        }

        public void Error(object message, Exception exception, int partyID)
        {
            PartyID = partyID;
            Error(message, exception);
            Initialize();
        }

        public void Error(object message, Exception exception, LogData logData)
        {
            SetLogData(logData);
            _defaultLog.Error(message, exception);
            Initialize();
        }

        public void ErrorFormat(string format, params object[] args)
        {
            _defaultLog.ErrorFormat(format, args);
        }

        public void ErrorFormat(string format, LogData logData, params object[] args)
        {
            SetLogData(logData);
            _defaultLog.ErrorFormat(format, args);
            Initialize();
        }

        /// <summary>
        /// Copies every LogData field into the thread context; logData must not be null, or the
        /// first read throws NullReferenceException.
        /// </summary>
        private void SetLogData(LogData logData)
        {
            PartyID = logData.PartyID;
            DeviceID = logData.DeviceID;
            ModemID = logData.ModemID;
            TargetPartyID = logData.TargetPartyID;
            BaseStationID = logData.BaseStationID;
            CORSNetworkID = logData.CORSNetworkID;
            ServerID = logData.ServerID;
            StreamID = logData.StreamID;
        }
    }
}
