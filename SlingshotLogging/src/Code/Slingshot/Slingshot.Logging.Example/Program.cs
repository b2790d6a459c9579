/*
 * Writes one info and one error entry through SlingshotLog for the party ID given as the first
 * argument, each tagged with LogData IDs, then reads entries back through three LogEntry queries
 * and prints each row's fields.
 */
using System;
using System.Linq;

namespace Slingshot.Logging.Example
{
    /// <summary>
    /// Example: Slingshot.Logging.Example.exe partyID, run in its own folder (Log4Net.config is read from there).
    /// Logs through SlingshotLog and prints what LogEntry reads back.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            int partyId = int.Parse(args[0]);
            var log = new SlingshotLog(typeof(Program));

            log.Info("Device reporting", new LogData { PartyID = partyId, DeviceID = 7, ModemID = 3 });
            try
            {
                // Thrown and caught so the exception handed to Error carries a stack trace.
                throw new InvalidOperationException("Modem did not answer");
            }
            catch (Exception ex)
            {
                log.Error("Polling failed", ex, new LogData { PartyID = partyId, DeviceID = 7, ModemID = 3 });
            }

            Print("ByPartyId", LogEntry.ByPartyId(partyId));
            // Passing true keeps only error-level rows, as the logging tests show.
            Print("ByPartyId, errors only", LogEntry.ByPartyId(partyId, true));
            Print("ByLogger", LogEntry.ByLogger("Example").Take(5));
        }

        static void Print(string title, IQueryable<LogEntry> entries)
        {
            Console.WriteLine(title + ":");
            foreach (LogEntry e in entries)
            {
                // Null fields, such as the exception of an info row, print as empty text.
                Console.WriteLine("  {0} {1:yyyy-MM-dd HH:mm:ss} {2} {3} Party {4} Device {5} Modem {6}: {7} {8}",
                    e.Id, e.Date, e.Level, e.Logger, e.PartyID, e.DeviceID, e.ModemID, e.Message, e.Exception);
            }
        }
    }
}
