/*
 * Reads log rows back from the AXMLog table through a static SubSonic SimpleRepository that every
 * query method shares. Each query returns a deferred IQueryable, so nothing runs against the
 * database until the caller enumerates it, and callers can keep chaining filters. Each By* family
 * starts from one filter on an identifier column. It can then narrow the rows by an exclusive date
 * window and, through the ErrorsOnly extension, by level. All, ByLogger and TodaysLogs instead
 * start from the newest 10000 rows.
 */
using System;
using System.Linq;
using SubSonic.Repository;
using SubSonic.SqlGeneration.Schema;

namespace Slingshot.Logging
{
    /// <summary>
    /// The attribute maps this class to the AXMLog table, and the string-length attributes below
    /// give the Message and Exception columns lengths of 4000 and 2000.
    /// </summary>
    [SubSonicTableNameOverride("AXMLog")]
    public class LogEntry
    {
        /// <summary>
        /// Opened from the connection string named LanleTia and shared by every static query in the
        /// class.
        /// </summary>
        private static SimpleRepository _repo = new SimpleRepository("LanleTia");

        public long Id { get; set; }
        public DateTime Date { get; set; }
        public string Thread { get; set; }
        public string Level { get; set; }
        public string Logger { get; set; }
        [SubSonicStringLength(4000)]
        public string Message { get; set; }
        [SubSonicStringLength(2000)]
        public string Exception { get; set; }

        /// <summary>
        /// Identifier columns that the By* query families below filter on, one column per family.
        /// </summary>
        public int PartyID { get; set; }
        public int DeviceID { get; set; }
        public int TargetPartyID { get; set; }
        public int ModemID { get; set; }
        public int BaseStationID { get; set; }
        public int CORSNetworkID { get; set; }
        public int ServerID { get; set; }

        /// <summary>
        /// Looks up one row by its Id; the int argument widens to long for the comparison against
        /// the key.
        /// </summary>
        public static LogEntry Get(int id)
        {
            return _repo.Single<LogEntry>(l => l.Id == id);
        }

        public static IQueryable<LogEntry> All()
        {
            // Newest first by Id, capped at 10000 rows; with 25000 rows in the table, only the
            // 10000 highest Ids come back.
            return _repo.All<LogEntry>().OrderByDescending(l => l.Id).Take(10000);
        }

        /// <summary>
        /// Passing true drops the 10000-row cap and returns the whole table newest first; false
        /// behaves exactly like All().
        /// </summary>
        public static IQueryable<LogEntry> All(bool overrideLimit)
        {
            if (overrideLimit)
                return _repo.All<LogEntry>().OrderByDescending(l => l.Id);
            else
                return All();
        }

        /// <summary>
        /// Newest n rows by Id; unlike All, the caller sets the cap.
        /// </summary>
        public static IQueryable<LogEntry> Top(int n)
        {
            return _repo.All<LogEntry>().OrderByDescending(l => l.Id).Take(n);
        }

        public static IQueryable<LogEntry> ByPartyId(int partyId)
        {
            return _repo.All<LogEntry>().Where(l => l.PartyID == partyId);
        }

        public static IQueryable<LogEntry> ByPartyId(int partyId, bool errorsOnly)
        {
            // The level test does the same as ErrorsOnly: when errorsOnly is false, !errorsOnly is
            // true and every row passes; when it is true, only rows whose Level is exactly "Error"
            // remain.
            return ByPartyId(partyId).Where(l => l.Level == "Error" || !errorsOnly);
        }

        public static IQueryable<LogEntry> ByPartyId(int partyId, DateTime startDate, DateTime endDate)
        {
            // Both bounds are exclusive: with startDate 08:00 and endDate 09:00, a row stamped
            // exactly 08:00 or 09:00 is left out.
            return ByPartyId(partyId).Where(l => l.Date > startDate && l.Date < endDate);
        }

        public static IQueryable<LogEntry> ByPartyId(int partyId, DateTime startDate, DateTime endDate, bool errorsOnly)
        {
            return ByPartyId(partyId, startDate, endDate).Where(l => l.Level == "Error" || !errorsOnly);
        }

        public static IQueryable<LogEntry> ByDeviceId(int deviceId)
        {
            return _repo.All<LogEntry>().Where(l => l.DeviceID == deviceId);
        }

        public static IQueryable<LogEntry> ByDeviceId(int deviceId, bool errorsOnly)
        {
            return ByDeviceId(deviceId).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByDeviceId(int deviceId, DateTime startDate, DateTime endDate)
        {
            return ByDeviceId(deviceId).Where(l => l.Date > startDate && l.Date < endDate);
        }

        public static IQueryable<LogEntry> ByDeviceId(int deviceId, DateTime startDate, DateTime endDate, bool errorsOnly)
        {
            return ByDeviceId(deviceId, startDate, endDate).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByModemId(int modemId)
        {
            return _repo.All<LogEntry>().Where(l => l.ModemID == modemId);
        }

        public static IQueryable<LogEntry> ByModemId(int modemId, bool errorsOnly)
        {
            return ByModemId(modemId).ErrorsOnly(errorsOnly);
        }

        /// <summary>
        /// The date overloads of ByModemId return non-generic IQueryable, so a caller must cast to
        /// IQueryable&lt;LogEntry&gt; before chaining ErrorsOnly or other typed operators.
        /// </summary>
        public static IQueryable ByModemId(int modemId, DateTime startDate, DateTime endDate)
        {
            return ByModemId(modemId).Where(l => l.Date > startDate && l.Date < endDate);
        }

        public static IQueryable ByModemId(int modemId, DateTime startDate, DateTime endDate, bool errorsOnly)
        {
            // The date window is applied here on the typed query because the three-argument
            // overload returns non-generic IQueryable, which ErrorsOnly does not accept.
            return ByModemId(modemId).Where(l => l.Date > startDate && l.Date < endDate).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByBaseStation(int baseStationId)
        {
            return _repo.All<LogEntry>().Where(l => l.BaseStationID == baseStationId);
        }

        public static IQueryable<LogEntry> ByBaseStation(int baseStationId, bool errorsOnly)
        {
            return ByBaseStation(baseStationId).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByBaseStation(int baseStationId, DateTime startDate, DateTime endDate)
        {
            // The identifier and the date window share one Where clause here; the rows match what
            // chaining the two filters would return.
            return _repo.All<LogEntry>().Where(l => l.BaseStationID == baseStationId && l.Date > startDate && l.Date < endDate);
        }

        /// <summary>
        /// Returns non-generic IQueryable even though the filtered query underneath is typed.
        /// </summary>
        public static IQueryable ByBaseStation(int baseStationId, DateTime startDate, DateTime endDate, bool errorsOnly)
        {
            return ByBaseStation(baseStationId, startDate, endDate).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByCORSNetwork(int corsNetworkId)
        {
            return _repo.All<LogEntry>().Where(l => l.CORSNetworkID == corsNetworkId);
        }

        public static IQueryable<LogEntry> ByCORSNetwork(int corsNetworkId, bool errorsOnly)
        {
            return ByCORSNetwork(corsNetworkId).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByCORSNetwork(int corsNetworkId, DateTime startDate, DateTime endDate)
        {
            return ByCORSNetwork(corsNetworkId).Where(l => l.Date > startDate && l.Date < endDate);
        }

        public static IQueryable<LogEntry> ByCORSNetwork(int corsNetworkId, DateTime startDate, DateTime endDate, bool errorsOnly)
        {
            return ByCORSNetwork(corsNetworkId, startDate, endDate).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByTargetParty(int targetPartyId)
        {
            return _repo.All<LogEntry>().Where(l => l.TargetPartyID == targetPartyId);
        }

        public static IQueryable<LogEntry> ByTargetParty(int targetPartyId, bool errorsOnly)
        {
            return ByTargetParty(targetPartyId).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByTargetParty(int targetPartyId, DateTime startDate, DateTime endDate)
        {
            return ByTargetParty(targetPartyId).Where(l => l.Date > startDate && l.Date < endDate);
        }

        public static IQueryable<LogEntry> ByTargetParty(int targetPartyId, DateTime startDate, DateTime endDate, bool errorsOnly)
        {
            return ByTargetParty(targetPartyId, startDate, endDate).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByServer(int serverId)
        {
            return _repo.All<LogEntry>().Where(l => l.ServerID == serverId);
        }

        public static IQueryable<LogEntry> ByServer(int serverId, bool errorsOnly)
        {
            return ByServer(serverId).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByServer(int serverId, DateTime startDate, DateTime endDate)
        {
            return ByServer(serverId).Where(l => l.Date > startDate && l.Date < endDate);
        }

        public static IQueryable<LogEntry> ByServer(int serverId, DateTime startDate, DateTime endDate, bool errorsOnly)
        {
            return ByServer(serverId, startDate, endDate).ErrorsOnly(errorsOnly);
        }

        public static IQueryable<LogEntry> ByLogger(string loggerName)
        {
            // Filters only within All(), so matching rows older than the newest 10000 are not
            // found. The match is a case-insensitive substring: "slingshot" matches a Logger of
            // "Slingshot.Web".
            return All().Where(l => l.Logger.ToLower().Contains(loggerName.ToLower()));
        }

        public static IQueryable<LogEntry> TodaysLogs()
        {
            // Keeps rows whose calendar day equals today on the local clock, again only among the
            // newest 10000 rows from All().
            return All().Where(l => l.Date.Date == DateTime.Now.Date);
        }
    }
}
