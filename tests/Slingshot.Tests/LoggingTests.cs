/*
 * Tests SlingshotLog by writing entries and reading them back through LogEntry, each test using a
 * random party, device or message so that rows from other runs do not match. Two tests host an
 * ASP.NET application domain to check that a page's IDs reach its rows and that Global.asax logs a
 * failed request. The assembly attribute runs tests one at a time, which Top(1) and the
 * process-wide working folder rely on.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using Slingshot.Logging;
using Slingshot.Logging.Web;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Slingshot.Tests
{
    public class LoggingTests
    {
        private static readonly Random random = new Random();

        public LoggingTests()
        {
            // SlingshotLog reads Log4Net.config from the working directory.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        [Fact]
        public void LogWithLogDataIsReadBackWithItsIds()
        {
            // Single below needs exactly one row, so only the entry with LogData may carry this
            // party.
            int party = random.Next();
            var log = new SlingshotLog("Slingshot.Tests.LogData");
            log.Info("with log data", new LogData
            {
                PartyID = party, DeviceID = 2, TargetPartyID = 3, ModemID = 4, BaseStationID = 5, CORSNetworkID = 6, ServerID = 7
            });
            log.Info("without log data");

            LogEntry entry = LogEntry.ByPartyId(party).Single();
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, new[] { entry.DeviceID, entry.TargetPartyID, entry.ModemID, entry.BaseStationID, entry.CORSNetworkID, entry.ServerID });
            Assert.Equal("Info", entry.Level);
            Assert.Equal("Slingshot.Tests.LogData", entry.Logger);
            Assert.Equal("with log data", entry.Message);
        }

        [Fact]
        public void ErrorWithPartyIdKeepsItsExceptionAndIsTheOnlyError()
        {
            int party = random.Next();
            var log = new SlingshotLog(typeof(LoggingTests));
            // Warn and Error take the party ID directly instead of a LogData.
            log.Warn("a warning", party);
            log.Error("an error", new InvalidOperationException("modem lost"), party);
            log.Info("without party id");

            // The info entry has no party, so only the warning and the error count.
            Assert.Equal(2, LogEntry.ByPartyId(party).Count());
            LogEntry error = LogEntry.ByPartyId(party, true).Single();
            Assert.Equal("Error", error.Level);
            Assert.Equal("an error", error.Message);
            // The stored text begins with the type name and message, as Exception.ToString writes
            // them.
            Assert.Contains("System.InvalidOperationException: modem lost", error.Exception);
        }

        [Fact]
        public void FiltersSelectByIdLevelDateAndLogger()
        {
            int device = random.Next();
            string logger = "Slingshot.Tests.Filters" + device;
            var data = new LogData { DeviceID = device, ServerID = device };
            var log = new SlingshotLog(logger);
            var failure = new Exception("same failure " + device);
            log.Info("first", data);
            log.Error("second", failure, data);
            log.Error("third", failure, data);

            DateTime now = DateTime.Now;
            // Five minutes either side of now includes all three rows; a range starting five
            // minutes ahead finds none.
            Assert.Equal(3, LogEntry.ByDeviceId(device, now.AddMinutes(-5), now.AddMinutes(5)).Count());
            Assert.Empty(LogEntry.ByDeviceId(device, now.AddMinutes(5), now.AddMinutes(10)));
            Assert.Equal(2, LogEntry.ByDeviceId(device, true).Count());
            Assert.Equal(2, LogEntry.ByServer(device, now.AddMinutes(-5), now.AddMinutes(5), true).Count());
            // An upper-case logger name still matches, and rows come newest first.
            Assert.Equal(new[] { "third", "second", "first" }, LogEntry.ByLogger(logger.ToUpper()).Select(l => l.Message));

            // Top(1) is the newest row in the whole log, so no other logging may run in between.
            LogEntry newest = LogEntry.Top(1).Single();
            Assert.Equal("third", newest.Message);
            Assert.Equal("third", LogEntry.Get((int)newest.Id).Message);
            Assert.Contains(LogEntry.TodaysLogs(), l => l.Id == newest.Id);
            // The newest row counts among its own similar errors; sorting makes the check
            // independent of order.
            Assert.Equal(new[] { "second", "third" }, newest.SimilarErrors().Select(l => l.Message).OrderBy(m => m));
        }

        private class PartyPage : ASlingshotLogPage
        {
            public string Message;

            protected void Page_Load(object sender, EventArgs e)
            {
                // Set on the page and not passed to Info, yet the test expects them on the logged
                // row.
                PartyID = 4711;
                DeviceID = 12;
                new SlingshotLog("Slingshot.Tests.PartyPage").Info(Message);
            }
        }

        // Runs the page in an ASP.NET application domain over the folder that holds bin/, as a site's host would.
        public class PartyPageHost : MarshalByRefObject
        {
            public void Run(string message)
            {
                var context = new HttpContext(new SimpleWorkerRequest("party.aspx", "", new StringWriter()));
                // Made current so code reading HttpContext.Current during the request finds this
                // context.
                HttpContext.Current = context;
                ((IHttpHandler)new PartyPage { Message = message }).ProcessRequest(context);
            }

            // A whole request through the site's Global.asax (an AGlobal).
            public void Request(string page)
            {
                HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, "", new StringWriter()));
            }
        }

        private static PartyPageHost CreateHost()
        {
            // CreateApplicationHost loads PartyPageHost from the bin folder of the given physical
            // directory and returns a proxy into the new domain, which MarshalByRefObject allows.
            return (PartyPageHost)ApplicationHost.CreateApplicationHost(typeof(PartyPageHost), "/", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..")));
        }

        [Fact]
        public void PageSetsThePartyIdOfTheRowsLoggedForItsRequest()
        {
            string message = "page request " + random.Next();
            PartyPageHost host = CreateHost();
            host.Run(message);

            LogEntry entry = LogEntry.ByLogger("Slingshot.Tests.PartyPage").First(l => l.Message == message);
            Assert.Equal(4711, entry.PartyID);
            Assert.Equal(12, entry.DeviceID);
        }

        [Fact]
        public void GlobalLogsAnErrorOfARequestWithoutSession()
        {
            // A missing file with a random name makes the request fail with an error naming this
            // run's page.
            string page = "missing" + random.Next() + ".txt";
            CreateHost().Request(page);

            Func<LogEntry, bool> logged = l => l.Message == "Unhandled error caught in Global.asax" && (l.Exception ?? "").Contains(page);
            // Polls up to 50 times 100 ms, about five seconds, because the row may not be readable
            // as soon as Request returns.
            for (int i = 0; i < 50 && !LogEntry.TodaysLogs().Any(logged); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Contains(LogEntry.TodaysLogs(), l => logged(l));
        }
    }
}
