/*
 * Holds the eight integer identifiers that SlingshotLog copies, all at once, into log4net
 * thread-context properties just before it writes one log event.
 */
namespace Slingshot.Logging
{
    public class LogData
    {
        public int PartyID { get; set; }
        public int DeviceID { get; set; }
        public int TargetPartyID { get; set; }
        public int ModemID { get; set; }
        public int BaseStationID { get; set; }
        public int CORSNetworkID { get; set; }
        public int ServerID { get; set; }
        public int StreamID { get; set; }
    }
}
