/*
 * Runs KMLCommandLineTool.GenerateKML for the device named by the first argument, with no, one or
 * two times parsed from the next arguments, then prints the returned status and the text of
 * CallLog.txt from the working folder.
 */
using System;
using System.IO;

namespace Slingshot.KML
{
    /// <summary>
    /// Example: SlingshotKML.Example.exe deviceID [startTime [endTime]], run in its own folder.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            KMLCommandLineTool tool = new KMLCommandLineTool();
            bool status;
            if (args.Length > 2)
                status = tool.GenerateKML(args[0], DateTime.Parse(args[1]), DateTime.Parse(args[2]));
            else if (args.Length > 1)
                status = tool.GenerateKML(args[0], DateTime.Parse(args[1]));
            else
                status = tool.GenerateKML(args[0]);

            Console.WriteLine("GenerateKML: {0}", status);
            Console.Write(File.ReadAllText("CallLog.txt"));
        }
    }
}
