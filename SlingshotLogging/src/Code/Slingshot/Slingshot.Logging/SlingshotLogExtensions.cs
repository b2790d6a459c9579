/*
 * Adds query helpers over LogEntry: a level filter that the By* methods reuse, and a lookup of
 * rows that share one exception text.
 */
using System;
using System.Linq;
using SubSonic.Repository;

namespace Slingshot.Logging
{
    public static class SlingshotLogExtensions
    {
        private static SimpleRepository _repo = new SimpleRepository("LanleTia");

        public static IQueryable<LogEntry> ErrorsOnly(this IQueryable<LogEntry> logs, bool errorsOnly)
        {
            return logs.Where(l => l.Level == "Error" || !errorsOnly);
        }

        public static IQueryable<LogEntry> SimilarErrors(this LogEntry logEntry)
        {
            // Searches the whole table without the 10000-row cap, and the entry itself is among
            // the matches.
            return _repo.All<LogEntry>().Where(l => l.Exception == logEntry.Exception);
        }
    }
}
