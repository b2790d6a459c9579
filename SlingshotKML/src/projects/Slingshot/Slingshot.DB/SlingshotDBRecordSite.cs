/*
 * Holds one site row as read-only values and derives a SiteStatus from them. Parse copies named
 * columns from a DataRow, turning yes/no columns into booleans and coordinate text into doubles,
 * then calls DetermineSiteStatus. One instance can be reused for many rows, because each Parse
 * overwrites every field.
 */
using System;
using System.Data;

namespace Slingshot.DB
{
	class SlingshotDBRecordSite
	{
		public enum SiteStatus { Unknown, Online, OnWireless, Warning, Offline, Disabled, NoPosition};


		#region Private Data
		private string siteID;
		private bool enabled;
		private double latitude;
		private double longitude;
		private string dealerID;
		private string baseType;
		private bool online;
		private string location;
		private string notes;
		private bool onWireless;
		private bool warning;

		private SiteStatus status;
		#endregion // Private Data

		#region Public Properties
		public string SiteID { get { return siteID; } }
		public bool Enabled { get { return enabled; } }
		public double Latitude { get { return latitude; } }
		public double Longitude { get { return longitude; } }
		public string DealerID { get { return dealerID; } }
		public string BaseType { get { return baseType; } }
		public string Location { get { return location; } }
		public string Notes { get { return notes; } }
		public bool Online { get { return online; } }
		public bool Warning { get { return warning; } }
		public bool OnWireless { get { return onWireless; } }
		public SiteStatus Status { get { return status; } }
	
	#endregion // Public Properties

		/// <summary>
		/// Until Parse runs, the text fields read unknown, the position is 0,0 and warning is true,
		/// while online and onWireless keep the default false.
		/// </summary>
		public SlingshotDBRecordSite()
		{
			siteID = "unknown";
			enabled = false;
			latitude = 0.0;
			longitude = 0.0;
			dealerID = "unknown";
			baseType = "unknown";
			location = "unknown";
			notes = "unknown";
			warning = true;
			status = SiteStatus.Unknown;
		}

		public void Parse( DataRow sitesRecord)
		{
			siteID = sitesRecord["site"].ToString();
			enabled = ParseYesNoField(sitesRecord["enabled"].ToString());
			// double.Parse throws on empty or non-numeric text, and the fields set above already
			// hold the new row's values when that happens.
			latitude = double.Parse( sitesRecord["latitude"].ToString());
			longitude = double.Parse( sitesRecord["longitude"].ToString());
			dealerID = sitesRecord["dealer"].ToString();
			baseType = sitesRecord["type"].ToString();
			location = sitesRecord["location"].ToString();
			notes = sitesRecord["notes"].ToString();
			online = ParseYesNoField(sitesRecord["online"].ToString());
			onWireless = ParseYesNoField(sitesRecord["onwireless"].ToString());
			warning = ParseYesNoField(sitesRecord["warning"].ToString());
			DetermineSiteStatus();
		}


		#region Private Methods

		/// <summary>
		/// Only text starting with uppercase Y counts as true: Yes and Y give true, while yes, N or
		/// an empty string give false.
		/// </summary>
		private bool ParseYesNoField( string yesNoField)
		{
			bool result = false;
			if(yesNoField.StartsWith("Y"))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Checks run in a fixed priority and the first match wins: no position, disabled, offline,
		/// warning, on wireless, and otherwise online. For example, an enabled, online site with
		/// warning and onwireless both set to Y ends as Warning.
		/// </summary>
		private void DetermineSiteStatus()
		{
			status = SiteStatus.Unknown;
			if(status == SiteStatus.Unknown)
			{
				// Both coordinates must be exactly 0.0; a zero latitude alone still passes this
				// check.
				if( (latitude == 0.0) && (longitude == 0.0))
				{
					status = SiteStatus.NoPosition;
				}
			}

			if (status == SiteStatus.Unknown)
			{
				if (enabled == false)
				{
					status = SiteStatus.Disabled;
				}
			}

			if (status == SiteStatus.Unknown)
			{
				if (Online == false)
				{
					status = SiteStatus.Offline;
				}
			}

			if (status == SiteStatus.Unknown)
			{
				if (warning == true)
				{
					status = SiteStatus.Warning;
				}
			}

			if (status == SiteStatus.Unknown)
			{
				if (onWireless == true)
				{
					status = SiteStatus.OnWireless;
				}
			}

			if (status == SiteStatus.Unknown)
			{
				status = SiteStatus.Online;
			}
		}
		#endregion // Private Methods
	}
}
