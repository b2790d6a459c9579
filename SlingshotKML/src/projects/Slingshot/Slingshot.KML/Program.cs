/*
 * Loads one device's reports through SlingshotDB with the path of a SQL file beside the
 * executable, turns them into KML with SlingshotKMLCreator and saves it as the device ID plus .kml
 * in the working folder; exit code 0 on success, 1 after printing the exception's message.
 */
using System;
using System.Data;
using System.IO;
using Slingshot.DB;

namespace Slingshot.KML
{
	class Program
	{
		// SlingshotSigQualKML.exe deviceID [startTime [endTime]], times as "yyyy-MM-dd HH:mm:ss"
		static int Main(string[] args)
		{
			try
			{
				SlingshotDB db = new SlingshotDB();
				string query = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SQLGetRecentDeviceList.txt");
				DataTable reports;
				// One argument leaves the range to GetDevicePathData; a start without an end ends
				// at the database server's current time as MySQL datetime text.
				if (args.Length == 1)
					reports = db.GetDevicePathData(query, args[0]);
				else
					reports = db.GetDevicePathData(query, args[0], args[1], args.Length > 2 ? args[2] : db.ranchViewDB.convertToMySqlDate(db.GetServerCurrentTime()));

				SlingshotKMLCreator creator = new SlingshotKMLCreator();
				creator.LogMessage = (tag, message) => Console.WriteLine((tag + " " + message).Trim());
				creator.CreateDevicePath(reports);
				creator.KMLFilename = args[0] + ".kml";
				creator.Save(creator.KMLFilename);
				return 0;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				return 1;
			}
		}
	}
}
