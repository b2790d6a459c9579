/*
 * Runs SQL text against the MySQL database that the RanchView connection string names, returning
 * each result as a DataTable, and formats times as MySQL datetime text.
 */
using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Slingshot.DataAccess
{
	class RanchViewDataRoutines
	{
		private string connectionString = ConfigurationManager.ConnectionStrings["RanchView"].ConnectionString;

		public DataTable getCurrentServerDateTime()
		{
			return RunDataTable("SELECT NOW()");
		}

		public string convertToMySqlDate(DateTime dt)
		{
			// HH is the 24-hour clock, so 2:07:09 PM is written 14:07:09.
			return dt.ToString("yyyy-MM-dd HH:mm:ss");
		}

		public DataTable RunDataTable(string query)
		{
			DataTable dt = new DataTable();
			using (MySqlDataAdapter adapter = new MySqlDataAdapter(query, connectionString))
			{
				adapter.Fill(dt);
			}
			return dt;
		}
	}
}
