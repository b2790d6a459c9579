/*
 * Runs an external KML generator as a child process, passing a device ID and optional start and
 * end times as quoted arguments. The constructor configures one Process object. Each GenerateKML
 * overload sets its Arguments and passes it to DoProcessCall, which starts it, copies its standard
 * output into CallLog.txt through the static OnProcessOutput handler, and waits for it.
 */
using System;
using System.Text;
using System.Configuration;

using System.Diagnostics;
using System.IO;


namespace Slingshot.KML
{
    /**************************************************************************\
     * 
     *  C# library for invoking the kml tool as a command line process
     *  as opposed to an HTTP POST call.
     * 
     * The tool is passed the appropriate parameters, specifically
     * 1.  deviceID
     * 2.  startTime
     * 3.  endTime
     * 
    \**************************************************************************/
    public class KMLCommandLineTool
    {
        /// <summary>
        /// Created once and reused by every GenerateKML call; only StartInfo.Arguments changes
        /// between runs.
        /// </summary>
        private Process kmlProcessor ;

        private static StreamWriter logFile;

        /// <summary>
        /// Milliseconds to wait for the tool; zero or less skips both the wait and the exit code
        /// check.
        /// </summary>
        public int waitTimeout ;


        public KMLCommandLineTool()
        {
            waitTimeout = 300000 ;  //  five minutes

            kmlProcessor = new Process();
            try
            {
                // Falls back to a built-in folder when the app setting is missing.
                kmlProcessor.StartInfo.WorkingDirectory = ConfigurationManager.AppSettings["SlingshotSigQualKMLFolder"] ?? "C:\\Development\\Projects\\SlingshotSigQualKML\\Test";
                kmlProcessor.StartInfo.FileName = Path.GetFullPath(Path.Combine(kmlProcessor.StartInfo.WorkingDirectory, "SlingshotSigQualKML.exe"));

                kmlProcessor.StartInfo.UseShellExecute = false;
                kmlProcessor.StartInfo.RedirectStandardOutput = true;
                // Registered once here, so each run's output lines go to whichever log file
                // DoProcessCall has open.
                kmlProcessor.OutputDataReceived += new DataReceivedEventHandler(OnProcessOutput);
            }
            catch (Exception )
            {
                throw (new Exception("Could not create KML Processor Process Object!"));
            }


        }

        /// <summary>
        /// Returns true once the process starts, then false if it was waited on and exited with a
        /// non-zero code.
        /// </summary>
        public bool DoProcessCall(Process kmlProcessor)
        {
            bool status = false;

            // Overwrites any previous log; the relative path resolves against this program's
            // current directory, not the tool's working directory.
            logFile = new StreamWriter("CallLog.txt", false);
            try
            {


                kmlProcessor.Start();
                kmlProcessor.BeginOutputReadLine();
                status = true;

                if (waitTimeout > 0)
                {
                    if (kmlProcessor.WaitForExit(waitTimeout))
                        kmlProcessor.WaitForExit();  // lets OnProcessOutput copy the last lines before the log closes
                    kmlProcessor.CancelOutputRead();  // ends this run's read, so the next GenerateKML can start one

                    if (kmlProcessor.ExitCode != 0)
                        status = false;
                }
            }
            catch (Exception )
            {
                // Any start, wait or exit-code error surfaces as this single message.
                throw (new Exception("Run SlingshotSigQualKML.exe failed, check working directory setting"));
            }
            finally
            {
                kmlProcessor.Close();
                logFile.Close();
            }
            return status;
        }

        public bool GenerateKML(string deviceID)
        {
            bool status = true;

            kmlProcessor.StartInfo.Arguments = QuoteArgument(deviceID);

            status = DoProcessCall(kmlProcessor);

            return status;
        }

        public bool GenerateKML(string deviceID, DateTime startTime)
        {
            bool status = true;

            // Dates are wrapped in quotes because the formatted value contains a space between
            // date and time.
            kmlProcessor.StartInfo.Arguments = QuoteArgument(deviceID) + " \"" + convertToMySqlDate(startTime) + '\"';

            status = DoProcessCall(kmlProcessor);

            return status;
        }


        public bool GenerateKML(string deviceID, DateTime startTime, DateTime endTime)
        {
            bool status = true;

            kmlProcessor.StartInfo.Arguments = QuoteArgument(deviceID) + " \"" +
                convertToMySqlDate(startTime) + "\" \"" +
                convertToMySqlDate(endTime) + "\"";

            status = DoProcessCall(kmlProcessor);

            return status;
        }


        /// <summary>
        /// Converts the date into the format expected by
        /// the KML generator.
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string convertToMySqlDate(DateTime dt)
        {
            string mySqlDate;
            // Gives year-month-day hour:minute:second with every field but the year padded to two
            // digits, so month 3 becomes "03".
            mySqlDate = dt.Year.ToString() + "-" +
                        dt.Month.ToString().PadLeft(2, '0') + "-" +
                        dt.Day.ToString().PadLeft(2, '0') + " " +
                        dt.Hour.ToString().PadLeft(2, '0') + ":" +
                        dt.Minute.ToString().PadLeft(2, '0') + ":" +
                        dt.Second.ToString().PadLeft(2, '0');
            return mySqlDate;
        }

        /// <summary>
        /// Wraps a value in quotes so it reaches the tool as a single argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null or empty is returned unchanged, without quotes.
            if (String.IsNullOrEmpty(value))
                return value;

            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Before a quote, pending backslashes are doubled plus one to escape it, so a\"b
                // becomes "a\\\"b".
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not escaped, e.g. dir\
            // becomes "dir\\".
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        private static void OnProcessOutput(Object process, DataReceivedEventArgs eventArgs)
        {
            if (logFile != null)
            {
                // Empty lines and the null sent at end of stream are skipped.
                if (!String.IsNullOrEmpty(eventArgs.Data))
                {
                    logFile.WriteLine(eventArgs.Data);
                }
            }
        }
    }
}
