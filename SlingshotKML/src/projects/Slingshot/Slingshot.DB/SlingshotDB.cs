/*
 * Reads device path records from a database through a RanchViewDataRoutines object. The
 * GetDevicePathData overloads chain together. The shortest form fetches the server clock and asks
 * for the past 365 days, and the DateTime form converts its bounds with convertToMySqlDate. The
 * string form loads a query template from queryFilename, fills placeholders {0} to {2} with the
 * escaped device ID, start and end, and runs it.
 */
using System;
using System.Data;

namespace Slingshot.DB
{
	class SlingshotDB
	{
		public DateTime  currentServerTime;
		public Slingshot.DataAccess.RanchViewDataRoutines ranchViewDB;

		public string testDeviceID_EdsTruck = "09609111133";
		public string testDeviceID_PASTrent = "09609066938";

		public SlingshotDB()
		{
			ranchViewDB = new Slingshot.DataAccess.RanchViewDataRoutines();
		}

		public DateTime GetServerCurrentTime()
		{
			DateTime devicesDateTime;
			DataTable dt = ranchViewDB.getCurrentServerDateTime();
			// Only the first cell of the first row is read, so an empty result throws at Rows[0].
			// The text must also be readable by DateTime.Parse.
			string timeString = dt.Rows[0][0].ToString();

			devicesDateTime = DateTime.Parse(timeString);
			return devicesDateTime;
		}

		public DataTable GetDevicePathData(string queryFilename, string deviceID)
		{
			DataTable dt = null;

			// Also kept in the public currentServerTime field for callers.
			currentServerTime = GetServerCurrentTime();

			DateTime devicesSpanDeltaDateTime = currentServerTime.AddDays(-365 * 1);

			dt = GetDevicePathData(queryFilename, deviceID, devicesSpanDeltaDateTime, currentServerTime);
			return dt;
		}

		public DataTable GetDevicePathData(string queryFilename, string deviceID, DateTime startTime, DateTime endTime)
		{
			DataTable dt = null;
			string startTS = ranchViewDB.convertToMySqlDate(startTime);
			string endTS = ranchViewDB.convertToMySqlDate(endTime);
			dt = GetDevicePathData(queryFilename, deviceID, startTS, endTS);
			return dt;
		}

		public DataTable GetDevicePathData(string queryFilename, string deviceID, string startTS, string endTS)
		{
			DataTable dt = null;

			String str_query;
			str_query = System.IO.File.ReadAllText(queryFilename);
			if (str_query != null)
			{
				str_query = String.Format(str_query, EscapeSqlValue(deviceID), EscapeSqlValue(startTS), EscapeSqlValue(endTS));
			}
			else
			{
				throw new Exception("Could not build SQL Qurey, check SQLGetRecentDeviceList.txt");
			}
			try{
				// A query failure is written to the console and null is returned instead of an
				// exception.
				dt = ranchViewDB.RunDataTable(str_query.ToString());
			}
			catch (Exception ex) 
			{
				Console.WriteLine(ex.ToString());
			}
			return dt;
		}

		private static string EscapeSqlValue(string value)
		{
			if (value == null)
			{
				return value;
			}
			// Doubles backslashes and single quotes, so it's becomes it''s; null passes through
			// unchanged.
			return value.Replace("\\", "\\\\").Replace("'", "''");
		}
	}
}
