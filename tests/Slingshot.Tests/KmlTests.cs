/*
 * Tests KML generation: tables of device reports or sites go through SlingshotKMLCreator, or
 * stored rows through KMLCommandLineTool, and the output is parsed with LINQ to XML to check
 * folders, names, descriptions and each placemark's style URL. The report tests pin rules seen
 * from outside: one path folder a day, zero-speed reports left out of the path, signal level and
 * GPS lag choosing the style, and a stop of more than five minutes shown as Parked.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MySqlConnector;
using Slingshot.KML;
using Xunit;

namespace Slingshot.Tests
{
    public class KmlTests
    {
        /// <summary>
        /// Every element of the output is in the KML 2.2 namespace, so lookups without it find
        /// nothing.
        /// </summary>
        private static readonly XNamespace kml = "http://www.opengis.net/kml/2.2";
        private static readonly DateTime day = new DateTime(2026, 3, 1, 10, 0, 0);

        public KmlTests()
        {
            // GenerateKML runs SlingshotSigQualKML.exe in the folder its setting names: "." here.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        private static DataTable Reports()
        {
            // Columns added without a type hold strings, so AddReport's numbers are stored as
            // their text.
            var table = new DataTable();
            foreach (string column in new[] { "EventID", "TimeStamp", "deviceID", "cellLevel", "Valid", "Lat", "Lon", "SOG", "Alt", "COG", "Time", "Voltage" })
                table.Columns.Add(column);
            return table;
        }

        // One interval report sent at 'sent'; its GPS time lags by 'gpsLagSeconds'.
        private static void AddReport(DataTable table, DateTime sent, int cellLevel, double speed, int gpsLagSeconds = 0)
        {
            // TimeStamp is seconds since 1970 of the send time; Time is the GPS time in the
            // current culture's format, so a lag of 21 at 10:04:00 gives 10:03:39.
            table.Rows.Add("0x14", (sent - new DateTime(1970, 1, 1)).TotalSeconds, "TEST", cellLevel, "1", 40.5, -105.25, speed, 1500, 90,
                sent.AddSeconds(-gpsLagSeconds).ToString(), 12.6);
        }

        private static XElement CreatePath(DataTable reports)
        {
            var creator = new SlingshotKMLCreator();
            creator.CreateDevicePath(reports);
            // Saved to memory and parsed back, so the checks see the same XML a file would hold.
            return XDocument.Load(creator.SaveToMemoryStream()).Root;
        }

        private static string[] Styles(XElement folder)
        {
            // A placemark without a styleUrl gives null in its place.
            return folder.Elements(kml + "Placemark").Select(p => (string)p.Element(kml + "styleUrl")).ToArray();
        }

        [Fact]
        public void GenerateKMLRunsTheProgramOnTheDevicesReports()
        {
            // A fresh device ID keeps rows left by earlier runs out of the query.
            string device = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            using (var connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["LanleTia"].ConnectionString))
            {
                connection.Open();
                // Rows one and three move with levels -85 and -105, row two has speed zero, and
                // the last lies four days later, outside the range asked for below.
                var insert = new MySqlCommand("INSERT INTO DeviceReports (EventID, TimeStamp, deviceID, cellLevel, Valid, Lat, Lon, SOG, Alt, COG, Time, Voltage) VALUES " +
                    "('0x14', UNIX_TIMESTAMP('2026-03-01 10:00:00'), @d, -85, '1', 40.5, -105.25, 50, 1500, 90, '03/01/2026 10:00:00', 12.6), " +
                    "('0x14', UNIX_TIMESTAMP('2026-03-01 10:01:00'), @d, -95, '1', 40.6, -105.25, 0, 1500, 90, '03/01/2026 10:01:00', 12.6), " +
                    "('0x14', UNIX_TIMESTAMP('2026-03-01 10:30:00'), @d, -105, '1', 40.7, -105.25, 40, 1500, 90, '03/01/2026 10:30:00', 12.6), " +
                    "('0x14', UNIX_TIMESTAMP('2026-03-05 10:00:00'), @d, -85, '1', 40.8, -105.25, 40, 1500, 90, '03/05/2026 10:00:00', 12.6)", connection);
                insert.Parameters.AddWithValue("@d", device);
                insert.ExecuteNonQuery();
            }

            var tool = new KMLCommandLineTool();
            Assert.True(tool.GenerateKML(device, new DateTime(2026, 3, 1), new DateTime(2026, 3, 2)));

            XElement deviceFolder = XDocument.Load(device + ".kml").Root.Element(kml + "Document").Element(kml + "Folder");
            Assert.Equal(device, (string)deviceFolder.Element(kml + "name"));
            XElement[] folders = deviceFolder.Elements(kml + "Folder").ToArray();
            // The zero-speed row is left out of the path, so only the -85 and -105 rows remain.
            Assert.Equal(new[] { "#SigQualHigh", "#SigQualLow" }, Styles(folders[0]));
            Assert.Equal("Detected Conditions", (string)folders[1].Element(kml + "name"));
            // Stopped at 10:01 and moving again at 10:30 is more than five minutes, so a Parked
            // placemark follows.
            Assert.Equal("Parked", (string)folders[1].Element(kml + "Placemark").Element(kml + "name"));
            Assert.Contains("Placemark Count: 3", File.ReadAllText("CallLog.txt"));

            // A device without rows makes GenerateKML return false and log the empty-table
            // message.
            Assert.False(tool.GenerateKML("NO" + device));
            Assert.Contains("No records to process!", File.ReadAllText("CallLog.txt"));
        }

        [Fact]
        public void SitesReportStylesSitesByStatusAndSkipsThoseWithoutPosition()
        {
            var sites = new DataTable();
            foreach (string column in new[] { "site", "enabled", "latitude", "longitude", "dealer", "type", "location", "notes", "online", "onwireless", "warning" })
                sites.Columns.Add(column);
            sites.Rows.Add("Enabled", "Y", 40.1, -105.1, "D1", "RTK", "Field", "", "Y", "N", "N");
            sites.Rows.Add("Disabled", "N", 40.2, -105.2, "D1", "RTK", "Field", "", "Y", "N", "N");
            sites.Rows.Add("Warning", "Y", 40.3, -105.3, "D1", "RTK", "Field", "", "Y", "N", "Y");
            // Zero latitude and zero longitude count as no position, so this site gets no
            // placemark.
            sites.Rows.Add("NoPosition", "Y", 0, 0, "D1", "RTK", "Field", "", "Y", "N", "N");

            var creator = new SlingshotKMLCreator();
            creator.CreateSitesReport(sites);
            creator.Save("sites.kml");

            XElement document = XDocument.Load("sites.kml").Root.Element(kml + "Document");
            // A disabled site gives NoConnection and a warning one Low, in table order;
            // coordinates below are longitude, latitude, altitude.
            Assert.Equal(new[] { "#SigQualHigh", "#SigQualNoConnection", "#SigQualLow" }, Styles(document));
            Assert.Equal("-105.1,40.1,0", (string)document.Element(kml + "Placemark").Element(kml + "Point").Element(kml + "coordinates"));
            // In KML's aabbggrr order this is full alpha with green only.
            Assert.Equal("ff00ff00", (string)document.Elements(kml + "Style").Single(s => (string)s.Attribute("id") == "SigQualHigh").Element(kml + "IconStyle").Element(kml + "color"));
        }

        [Fact]
        public void PathHasAFolderADaySkipsZeroSpeedAndStylesBySignalQuality()
        {
            DataTable reports = Reports();
            AddReport(reports, day, -89, 50);
            AddReport(reports, day.AddMinutes(1), -90, 50);
            AddReport(reports, day.AddMinutes(2), -99, 50);
            AddReport(reports, day.AddMinutes(3), -100, 50);
            // A GPS time 21 seconds behind the send time gives NoConnection whatever the level; at
            // 20 seconds the level decides.
            AddReport(reports, day.AddMinutes(4), -80, 50, 21);
            AddReport(reports, day.AddMinutes(5), -80, 50, 20);
            AddReport(reports, day.AddMinutes(6), -80, 0);
            AddReport(reports, day.AddDays(1), -80, 30);

            // Skip(1) drops the device folder, leaving the two day folders followed by one more.
            XElement[] folders = CreatePath(reports).Descendants(kml + "Folder").Skip(1).ToArray();

            Assert.Equal(3, folders.Length);
            // Level -89 gives High, -90 and -99 Medium, -100 Low; the zero-speed report adds
            // nothing.
            Assert.Equal(new[] { "#SigQualHigh", "#SigQualMedium", "#SigQualMedium", "#SigQualLow", "#SigQualNoConnection", "#SigQualHigh" }, Styles(folders[0]));
            Assert.Equal(new[] { "#SigQualHigh" }, Styles(folders[1]));
        }

        [Fact]
        public void ParkedWhenMovingAgainMoreThanFiveMinutesAfterStopping()
        {
            DataTable reports = Reports();
            AddReport(reports, day, -80, 0);
            // Stopped at 10:00 and moving at 10:05 is exactly five minutes, which is not parked.
            AddReport(reports, day.AddMinutes(5), -80, 20);
            AddReport(reports, day.AddMinutes(6), -80, 0);
            // A second zero-speed report does not restart the stop begun at 10:06, so moving at
            // 10:12 gives six minutes.
            AddReport(reports, day.AddMinutes(8), -80, 0);
            AddReport(reports, day.AddMinutes(12), -80, 20);

            XElement conditions = CreatePath(reports).Descendants(kml + "Folder").Single(f => (string)f.Element(kml + "name") == "Detected Conditions");

            XElement parked = conditions.Elements(kml + "Placemark").Single();
            Assert.Equal("#EventParked", (string)parked.Element(kml + "styleUrl"));
            Assert.Contains("(00:06:00)", (string)parked.Element(kml + "description"));
        }

        [Fact]
        public void DevicePathRefusesANullOrAnEmptyTable()
        {
            // Assert.Throws matches the exact type, so both must be plain Exception.
            Assert.Equal("Null reference for deviceReportTable", Assert.Throws<Exception>(() => new SlingshotKMLCreator().CreateDevicePath(null)).Message);
            Assert.Equal("No records to process!", Assert.Throws<Exception>(() => new SlingshotKMLCreator().CreateDevicePath(Reports())).Message);
        }
    }
}
