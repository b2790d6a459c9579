/*
 * Turns database rows into KML documents with KMLib and writes them to a file or a memory stream.
 * CreateDevicePath and CreateSitesReport each replace the kml field with a new root carrying the
 * shared styles, so one of them must run before Save or SaveToMemoryStream. CreateDevicePath puts
 * placemarks for moving Interval reports into per-day folders, adds Parked placemarks for stops
 * longer than five minutes, and logs counters kept in fields. Placemark styleUrl strings point at
 * the Id values set in SetupStyles, so the two must change together.
 */
using System;
using System.Linq;
using System.Text;
using KMLib;
using KMLib.Color;
using KMLib.Abstract;
using KMLib.Feature;
using KMLib.Geometry;
using System.IO;
using System.Drawing;
using Core.Xml;
using Slingshot.DB;
using System.Data;
using System.Timers;
using Icon = KMLib.Icon;

namespace Slingshot.KML
{
	public class SlingshotKMLCreator
	{
		/// <summary>
		/// Written into the document description by CreateDevicePath.
		/// </summary>
		const String versionID = "1.8";
		/// <summary>
		/// Approximate KPH-to-MPH factor used by BuildDescription, so 50 KPH shows as 31.0 MPH.
		/// </summary>
		const double KPH2MPH = 0.62;
		/// <summary>
		/// Format for KML time elements. The T and Z are literal text, and the DateTime is
		/// formatted as given, with no conversion to UTC.
		/// </summary>
		const string kmlTimeStampFormater = @"yyyy-MM-ddTHH:mm:ssZ";

		private String kmlFilename = null;
		private bool includeTimeStamps;
		/// <summary>
		/// Null until CreateDevicePath or CreateSitesReport builds a root; each of those calls
		/// replaces the previous document.
		/// </summary>
		private KMLRoot kml;
		private String graphicsBaseURL;
		/// <summary>
		/// Set by SetupStyles and shared by every style it creates.
		/// </summary>
		private LabelStyle defaultLabelStyle;

		// Statistics
		public LogMessageWriter  LogMessage;
		/// <summary>
		/// These counters are zeroed only in the constructor, so repeated CreateDevicePath calls on
		/// one instance add to the earlier totals in the log.
		/// </summary>
		private int countPlacemarks;
		private int countEventUnknown;
		private int countEventInterval;
		private int countEventPowerUp;
		private int countEventPowerDown;
		private int countEventIgnore;
		private int countQualNoConnection;
		private int countQualLow;
		private int countMedium;
		private int countHigh;
		private int countParked;
		private int countZeroSpeed;


		#region Public Methods and Properties

		public KMLRoot KML { get { return kml; } }
		public String KMLFilename { get { return kmlFilename; } set { kmlFilename = value; } }
		/// <summary>
		/// Prefix for every icon href. It is read when the styles and the logo are built, so change
		/// it before calling a Create method.
		/// </summary>
		public string GraphicsBaseURL { get { return graphicsBaseURL; } set { graphicsBaseURL = value; } }
		public bool IncludeTimeStamps { get { return includeTimeStamps; } set { includeTimeStamps = value; } }
		public string VersionID { get {  return versionID;} }

		/// <summary>
		/// LogMessage starts as a no-op delegate so logging works before a caller assigns its own
		/// writer.
		/// </summary>
		public SlingshotKMLCreator()
		{
			kml = null;
			LogMessage = new LogMessageWriter(NullLogMessage);
			includeTimeStamps = false;
			graphicsBaseURL = @"http://p1.qa.example/images/";
			countPlacemarks = 0;
			countEventUnknown = 0;
			countEventInterval = 0;
			countEventPowerUp = 0;
			countEventPowerDown = 0;
			countEventIgnore = 0;
			countQualNoConnection = 0;
			countQualLow = 0;
			countMedium = 0;
			countHigh = 0;
			countParked = 0;
			countZeroSpeed = 0;

		}

		public void Save(String path)
		{
			// Needs a prior Create call, since kml is null until then.
			kml.Save(path);
		}

		public MemoryStream SaveToMemoryStream()
		{
			MemoryStream ms = null;
			// Serializes the same root that Save writes, through the Core.Xml helper.
			ms = XmlSerializer<KMLRoot>.SerializeObjectToMemoryStream(kml);
			return ms;
		}

		/// <summary>
		/// Expects rows for a single device, since the device folder's ID comes from the first row
		/// only. Each row is placed into a day folder, checked for parking and added to the offset
		/// average. The last open day folder and the Detected Conditions folder are added after the
		/// loop.
		/// </summary>
		public void CreateDevicePath(DataTable deviceReportTable)
		{
			LogMessage("SlingshotKMLCreator.CreateDevicePath", "Begin");
			// Null and empty tables throw before kml is replaced, so a failed call leaves the
			// previous document in place.
			if (deviceReportTable == null) 
			{
				throw new Exception("Null reference for deviceReportTable");
			}

			if (deviceReportTable.Rows.Count < 1) 
			{
				throw new Exception("No records to process!");
			}
			kml = CreateKMLRoot("Slingshot Reports");
			Slingshot.DB.SlingshotDBRecordReport deviceReportRecord = new Slingshot.DB.SlingshotDBRecordReport();
			double sumOfServerTimeAdjust = 0.0;
			int countOfLowSignalReports = 0;
			int countOfRegularReports = 0;
			// These Now-based values are placeholders; all three are overwritten from row data
			// before they are used.
			DateTime dayTimeStamp = System.DateTime.Now.Date;
			DateTime firstTimeStamp = System.DateTime.Now.Date;
			DateTime lastTimeStamp = System.DateTime.Now.Date;

			Placemark placemark;

			SlingshotDBRecordReport possiblePark = null;

			// Row 0 is parsed ahead of the loop to name the device folder and the first day
			// folder, and the loop parses it again.
			deviceReportRecord.Parse(deviceReportTable.Rows[0]);
			System.TimeSpan deltaTime;
			// Make a folder for the device 
			KMLib.Feature.Folder deviceFolder = new KMLib.Feature.Folder( deviceReportRecord.deviceID.ToString());
			deviceFolder.description = String.Format("Interval event data for Device:{0}", deviceReportRecord.deviceID);
			deviceFolder.open = true;

			// Make a folder for each day 
			dayTimeStamp = deviceReportRecord.gpsTime;
			firstTimeStamp = dayTimeStamp;
			Folder dayFolder = new KMLib.Feature.Folder( dayTimeStamp.ToShortDateString());

			Folder detectedConditionsFolder = new Folder("Detected Conditions");

			LogMessage("", String.Format("Device ID:{0}  Record Count:{1}", deviceReportRecord.deviceID, deviceReportTable.Rows.Count));
			LogMessage("", String.Format("First Timestamp: {0}", firstTimeStamp.ToLongDateString()));

			for (int i = 0; i < deviceReportTable.Rows.Count; i++)
			{
				// The same record object is overwritten on every pass, which is why a suspected
				// park start is kept through CreateCopy.
				deviceReportRecord.Parse(deviceReportTable.Rows[i]);
				// Check for new day, create a new folder each day
				if (deviceReportRecord.gpsTime.Date != dayTimeStamp.Date)
				{
					if (includeTimeStamps)
					{
						// The closed day's span ends at the first record of the new day, not at
						// that day's own last record.
						KMLib.TimeSpan dayTimeSpan = new KMLib.TimeSpan( dayTimeStamp.ToString( kmlTimeStampFormater), deviceReportRecord.gpsTime.ToString(kmlTimeStampFormater));
						dayFolder.TimeSpan = dayTimeSpan;
					}
					// A day folder closes when a row's date differs from the current one. Rows out
					// of time order would therefore produce several folders for one date.
					deviceFolder.Add(dayFolder);
					dayTimeStamp = deviceReportRecord.gpsTime;
					dayFolder = new KMLib.Feature.Folder(dayTimeStamp.Date.ToShortDateString());
				}
				placemark = null;


				// Skip speeds of zero for slingshot reports
				if( deviceReportRecord.gpsSOG_KPH != 0.0)
				{
					placemark = CreatePlacemark(deviceReportRecord);
				}
				else
				{
					// Zero-speed rows get no placemark but still go through park detection and the
					// offset average.
					countZeroSpeed++;
				}

				// CreatePlacemark returns null for every event type except Interval.
				if(placemark != null)
				{
					dayFolder.Add(placemark);
					countPlacemarks++;
				}

				// Check for parked conditions with zero speeds and time gaps
				if (deviceReportRecord.eventType == EventType.Interval)
				{
					// Only Interval rows take part. A park starts at the first zero-speed row and
					// ends at the next moving row, and a Parked placemark is added if the gap is
					// strictly over five minutes. For example, speed 0 at 10:00, 0 at 10:03 and 12
					// KPH at 10:09 give a 9-minute gap and a Parked mark for 10:00 to 10:09. A gap
					// of exactly 5 minutes gives no mark.
					if (possiblePark == null)
					{
						if (deviceReportRecord.gpsSOG_KPH == 0.0)
						{
							// First of a suspected parked status.	
							possiblePark = deviceReportRecord.CreateCopy();
						}
					}
					else
					{
						// Found a moving point after a potential parked condition
						if (deviceReportRecord.gpsSOG_KPH != 0.0)
						{
							// If stopped and time gap is greater than 5 mins
							deltaTime = deviceReportRecord.gpsTime - possiblePark.gpsTime;
							if (deltaTime.TotalMinutes > 5)
							{
								//Make a new placemark, its parked time!
								placemark = CreateParkedPlacemark(possiblePark, deviceReportRecord);
								countPlacemarks++;
								countParked++;
								detectedConditionsFolder.Add(placemark);
							}
							// Erase the possible park record to start with the next one
							possiblePark = null;
						}
					}
				}


				// Only Interval rows with a connection feed the average time offset; NoConnection
				// rows are only counted.
				if (deviceReportRecord.eventType == EventType.Interval)
				{
					if (deviceReportRecord.cellQualityCode == SignalQuality.NoConnection)
					{
						countOfLowSignalReports++;
					}
					else
					{
						sumOfServerTimeAdjust += deviceReportRecord.gpsToServerTimeDifference.TotalSeconds;
						countOfRegularReports++;
					}
				}
			}

			// The last parsed record holds the table's final row.
			lastTimeStamp = deviceReportRecord.gpsTime ;
			StringBuilder deviceInfo = new StringBuilder();
			deviceInfo.AppendFormat("<pre>");
			deviceInfo.AppendFormat("{0} - {1}\n", firstTimeStamp.ToString("MM'/'dd HH':'mm"), lastTimeStamp.ToString("MM'/'dd HH':'mm"));
			deviceInfo.AppendFormat("Events:{0}\n", deviceReportTable.Rows.Count);
			// If no Interval row had a connection, this divides 0.0 by 0 and prints NaN rather
			// than throwing.
			deviceInfo.AppendFormat("Avg GPS Time Offset:{0:F1}\n", sumOfServerTimeAdjust / countOfRegularReports);

			deviceInfo.AppendFormat("</pre>");
			deviceFolder.description = deviceInfo.ToString();

			if (includeTimeStamps)
			{
				KMLib.TimeSpan deviceTimeSpan = new KMLib.TimeSpan(firstTimeStamp.ToString(kmlTimeStampFormater), lastTimeStamp.ToString(kmlTimeStampFormater));
				deviceFolder.TimeSpan = deviceTimeSpan;
				kml.Document.TimeSpan = deviceTimeSpan;
				
				// The final day's span ends at the last record's time.
				KMLib.TimeSpan dayTimeSpan = new KMLib.TimeSpan(dayTimeStamp.ToString(kmlTimeStampFormater), deviceReportRecord.gpsTime.ToString(kmlTimeStampFormater));
				dayFolder.TimeSpan = dayTimeSpan;
			}
			// The loop adds a day folder only when the next day begins, so the last one is added
			// here.
			deviceFolder.Add(dayFolder);
			deviceFolder.Add(detectedConditionsFolder);

			deviceFolder.open = true;

			kml.Document.Add(deviceFolder);
			kml.Document.description = String.Format("Slingshot KML Version: {0}",VersionID);
			kml.Document.open = true;

			LogMessage("", String.Format("last  Timestamp: {0}", lastTimeStamp.ToLongDateString()));
			// This logged average divides by every row, including rows left out of the sum, so it
			// can differ from the figure in the folder description.
			LogMessage("", String.Format("Average GPS to Server time difference:{0:F3}", sumOfServerTimeAdjust / deviceReportTable.Rows.Count));

			LogMessage("", String.Format("Placemark Count: {0}", countPlacemarks));
			LogMessage("", String.Format("       Interval: {0}", countEventInterval));
			LogMessage("", String.Format("       Power Up: {0}", countEventPowerUp));
			LogMessage("", String.Format("     Power Down: {0}", countEventPowerDown));
			LogMessage("", String.Format("        Unknown: {0}", countEventUnknown));
			LogMessage("", String.Format("        Ignored: {0}", countEventIgnore));
			LogMessage("", String.Format("Signal quality Summary"));
			LogMessage("", String.Format("  No Connection: {0}", countQualNoConnection));
			LogMessage("", String.Format("            Low: {0}", countQualLow));
			LogMessage("", String.Format("         Medium: {0}", countMedium));
			LogMessage("", String.Format("           High: {0}", countHigh));

			LogMessage("", String.Format("Parked Detection Summary"));
			LogMessage("", String.Format("     Zero Speed: {0}", countZeroSpeed));
			LogMessage("", String.Format("         Parked: {0}", countParked));

			LogMessage("SlingshotKMLCreator.CreateDevicePath", "End");
		}

		/// <summary>
		/// The mark is placed at the park's starting position. Its description shows the start and
		/// end as month/day hour:minute plus the duration, so a 9-minute stop ends with (00:09:00).
		/// </summary>
		private Placemark CreateParkedPlacemark(SlingshotDBRecordReport startParkedRecord, SlingshotDBRecordReport endParkedRecord)
		{
			Placemark placemark = new Placemark();


			placemark.styleUrl = "#EventParked";
			placemark.name = String.Format("Parked");
			placemark.Point = new KmlPoint((float)startParkedRecord.gpsLon_Degrees, (float)startParkedRecord.gpsLat_Degrees, (float)startParkedRecord.gpsAlt_Meters);
			System.TimeSpan parkedTimeSpan =  endParkedRecord.gpsTime - startParkedRecord.gpsTime ;
			placemark.description = String.Format("{0} - {1} ({2})", startParkedRecord.gpsTime.ToString("MM'/'dd HH':'mm"), endParkedRecord.gpsTime.ToString("MM'/'dd HH':'mm"), parkedTimeSpan.ToString());


			return placemark;
		}

		#endregion // Public Methods and Properties

		// Create the KMLRoot object with the root of the KML file along with some shared styles used later
		private KMLRoot CreateKMLRoot(String documentName)
		{
			KMLRoot kml = new KMLRoot();
			kml.Document.name = documentName;
			// Shares SetupStyles with CreateSitesReport; only device path documents get the logo
			// overlay added next.
			SetupStyles(kml);
			AddLogoOverlay(kml);
			return kml;
		}

		#region Create Sites
		/// <summary>
		/// Builds a new root without the logo and puts one placemark per site straight into the
		/// document. Signal-quality styles are reused as colors: enabled sites get #SigQualHigh
		/// (green) and disabled ones #SigQualNoConnection (black). Any site with warning set gets
		/// #SigQualLow (red), whatever its enabled state.
		/// </summary>
		public void CreateSitesReport(DataTable sitesTable)
		{
			Slingshot.DB.SlingshotDBRecordSite siteRecord =  new Slingshot.DB.SlingshotDBRecordSite();


			// A null table throws when Rows is read, and an empty one throws here, both before kml
			// is replaced.
			if (sitesTable.Rows.Count < 1)
			{
				throw new Exception("No records to process!");
			}

			kml = new KMLRoot();
			kml.Document.name = "Slingshot Sites";
			SetupStyles(kml);
			Placemark placemark;

			for (int i = 0; i < sitesTable.Rows.Count; i++)
			{
				siteRecord.Parse(sitesTable.Rows[i]);
				// A site is skipped if either coordinate is exactly zero, a wider test than the
				// NoPosition status, which needs both to be zero.
				if ((siteRecord.Longitude != 0) && (siteRecord.Latitude != 0))
				{
					placemark = new Placemark();
					if (siteRecord.Enabled == true)
					{
						placemark.styleUrl = "#SigQualHigh";
					}
					else
					{
						placemark.styleUrl = "#SigQualNoConnection";
					}
					// Site warning overrides other indicatiors
					if (siteRecord.Warning == true)
					{
						placemark.styleUrl = "#SigQualLow";
					}
					// Longitude comes first, and both values are narrowed to float.
					placemark.Point = new KmlPoint((float)siteRecord.Longitude, (float)siteRecord.Latitude);

					placemark.name = siteRecord.SiteID;
					placemark.description = String.Format("Dealer: {0}  Base: {1} \nNotes:{2}", siteRecord.DealerID, siteRecord.BaseType, siteRecord.Notes);

					kml.Document.Add(placemark);
				}
			}

		}
		#endregion
		#region Style Definitions

		/// <summary>
		/// Creates eight styles, each with the shared label style, an icon style and a balloon
		/// style, and registers them on the document by Id. It also sets the defaultLabelStyle
		/// field. The four SigQual styles share one icon and differ only by color: black, red,
		/// yellow and green.
		/// </summary>
		private void SetupStyles(KMLRoot kml)
		{
			int fullOpacity = 255;
			// Alpha 0 makes the label color fully transparent.
			defaultLabelStyle = new LabelStyle(Color.FromArgb(0, 255, 255, 255));
			Icon signalDot = new Icon();
			signalDot.href = graphicsBaseURL + "sampleMark.png";
			// Signal Quality Styles
			Icon eventMark = new Icon();
			eventMark.href = graphicsBaseURL + "sampleMark.png";

			Style sigQualNoConnection = new Style();
			sigQualNoConnection.Id = "SigQualNoConnection";
			sigQualNoConnection.Add(defaultLabelStyle);
			IconStyle iconStyle = new IconStyle(Color.FromArgb(fullOpacity, 0, 0, 0), .5f, signalDot);
			sigQualNoConnection.Add(iconStyle);
			BalloonStyle sigQualNoConnection_balloonStyle = new BalloonStyle();
			sigQualNoConnection_balloonStyle.BackgroundColor = Color.FromArgb(fullOpacity, 0xCF, 0xCF, 0xCF);
			sigQualNoConnection_balloonStyle.TextColor = Color.FromArgb(fullOpacity, 0, 0, 0);
			sigQualNoConnection.Add(sigQualNoConnection_balloonStyle);
			kml.Document.AddStyle(sigQualNoConnection);

			Style sigQualLow = new Style();
			sigQualLow.Id = "SigQualLow";
			sigQualLow.Add(defaultLabelStyle);
			iconStyle = new IconStyle(Color.FromArgb(fullOpacity, 255, 0, 0), .5f, signalDot);
			sigQualLow.Add(iconStyle);
			BalloonStyle sigQualLow_balloonStyle = new BalloonStyle();
			sigQualLow_balloonStyle.BackgroundColor = Color.FromArgb(fullOpacity, 0xFF, 0xCF, 0xCF);
			sigQualLow_balloonStyle.TextColor = Color.FromArgb(fullOpacity, 0, 0, 0);
			sigQualLow.Add(sigQualLow_balloonStyle);
			kml.Document.AddStyle(sigQualLow);

			Style sigQualMedium = new Style();
			sigQualMedium.Id = "SigQualMedium";
			iconStyle = new IconStyle(Color.FromArgb(fullOpacity, 255, 255, 0), .5f, signalDot);
			sigQualMedium.Add(iconStyle);
			sigQualMedium.Add(defaultLabelStyle);
			BalloonStyle sigQualMedium_balloonStyle = new BalloonStyle();
			sigQualMedium_balloonStyle.BackgroundColor = Color.FromArgb(fullOpacity, 0xFF, 0xFF, 0xCF);
			sigQualMedium_balloonStyle.TextColor = Color.FromArgb(fullOpacity, 0, 0, 0);
			sigQualMedium.Add(sigQualMedium_balloonStyle);
			kml.Document.AddStyle(sigQualMedium);

			Style sigQualHigh = new Style();
			sigQualHigh.Id = "SigQualHigh";
			iconStyle = new IconStyle(Color.FromArgb(fullOpacity, 0, 255, 0), .5f, signalDot);
			sigQualHigh.Add(iconStyle);
			sigQualHigh.Add(defaultLabelStyle);
			BalloonStyle sigQualHigh_balloonStyle = new BalloonStyle();
			sigQualHigh_balloonStyle.BackgroundColor = Color.FromArgb(fullOpacity, 0xCF, 0xFF, 0xCF);
			sigQualHigh_balloonStyle.TextColor = Color.FromArgb(fullOpacity, 0, 0, 0);
			sigQualHigh.Add(sigQualHigh_balloonStyle);

			kml.Document.AddStyle(sigQualHigh);

			// Path Event Styles
			Icon warningTriangle = new Icon();
			warningTriangle.href = graphicsBaseURL + "cautionMark.png";
			Icon circleMark = new Icon();
			circleMark.href = graphicsBaseURL + "eventMark.png";
			Icon circleMarkUp = new Icon();
			circleMarkUp.href = graphicsBaseURL + "eventMark.png";

			Style eventUnknown = new Style();
			eventUnknown.Id = "EventUnknown";
			eventUnknown.Add(defaultLabelStyle);
			// Unknown events use a red caution icon at four times the signal-dot scale.
			iconStyle = new IconStyle(Color.FromArgb(fullOpacity, 255, 0, 0), 2.0f, warningTriangle);
			eventUnknown.Add(iconStyle);
			BalloonStyle eventUnknown_balloonStyle = new BalloonStyle();
			eventUnknown_balloonStyle.BackgroundColor = Color.FromArgb(fullOpacity, 0xCF, 0xCF, 0xCF);
			eventUnknown_balloonStyle.TextColor = Color.FromArgb(fullOpacity, 0, 0, 0);
			eventUnknown.Add(eventUnknown_balloonStyle);
			kml.Document.AddStyle(eventUnknown);

			Style eventPowerUp = new Style();
			eventPowerUp.Id = "EventPowerUp";
			eventPowerUp.Add(defaultLabelStyle);
			iconStyle = new IconStyle(Color.FromArgb(fullOpacity, 0, 0, 255), 1f, circleMarkUp);
			eventPowerUp.Add(iconStyle);
			BalloonStyle eventPower_balloonStyle = new BalloonStyle();
			// $[description] makes the balloon show the placemark's description text.
			eventPower_balloonStyle.Text = "$[description]";
			eventPower_balloonStyle.BackgroundColor = Color.FromArgb(fullOpacity, 0xCF, 0xCF, 0xCF);
			eventPower_balloonStyle.TextColor = Color.FromArgb(fullOpacity, 0, 0, 0);
			eventPowerUp.Add(eventPower_balloonStyle);
			kml.Document.AddStyle(eventPowerUp);

			Style eventPowerDown = new Style();
			eventPowerDown.Id = "EventPowerDown";
			eventPowerDown.Add(defaultLabelStyle);
			iconStyle = new IconStyle(Color.FromArgb(fullOpacity, 192, 192, 192), 1f, circleMark);
			eventPowerDown.Add(iconStyle);
			BalloonStyle eventPowerDown_balloonStyle = new BalloonStyle();
			eventPowerDown_balloonStyle.Text = "$[description]";
			eventPowerDown_balloonStyle.BackgroundColor = Color.FromArgb(fullOpacity, 0xCF, 0xCF, 0xCF);
			eventPowerDown_balloonStyle.TextColor = Color.FromArgb(fullOpacity, 0, 0, 0);
			eventPowerDown.Add(eventPowerDown_balloonStyle);
			kml.Document.AddStyle(eventPowerDown);

			// Parked conditions
			Style eventParked = new Style();
			eventParked.Id = "EventParked";
			eventParked.Add(defaultLabelStyle);
			// Parked marks reuse the signal-dot image, in blue at the same half scale.
			iconStyle = new IconStyle(Color.FromArgb(fullOpacity, 0, 0, 255), .5f, eventMark);
			eventParked.Add(iconStyle);
			BalloonStyle eventPowerParked_balloonStyle = new BalloonStyle();
			eventPowerParked_balloonStyle.Text = "$[description]";
			eventPowerParked_balloonStyle.BackgroundColor = Color.FromArgb(fullOpacity, 0xCF, 0xCF, 0xFF);
			eventPowerParked_balloonStyle.TextColor = Color.FromArgb(fullOpacity, 0, 0, 0);
			eventParked.Add(eventPowerParked_balloonStyle);
			kml.Document.AddStyle(eventParked);
		}
		#endregion // Style Definitions

		#region Device Path Event Placemarks

		/// <summary>
		/// Only Interval events produce a placemark, styled by signal quality. PowerDown, PowerUp,
		/// Ignore and unknown types are counted and return null.
		/// </summary>
		private Placemark CreatePlacemark(SlingshotDBRecordReport deviceRecord)
		{
			Placemark placemark = new Placemark();

			switch (deviceRecord.eventType)
			{
				case  EventType.Interval:
					placemark.styleUrl = GetSignalQualityStyleName(deviceRecord.cellQualityCode);
					countEventInterval++;
					break;

				case EventType.PowerDown:
					placemark.styleUrl = "#EventPowerDown";
					placemark = null;
					countEventPowerDown++;
					break;

				case EventType.PowerUp:
					placemark.styleUrl = "#EventPowerUp";
					placemark = null;
					countEventPowerUp++;
					break;

				case EventType.Ignore:
					placemark.styleUrl = "#EventUnknown";
					placemark = null;
					countEventIgnore++;
					break;

				case EventType.Unknown:
				default:
					placemark = null;
					countEventUnknown++;
					break;
			}

			// Name, snippet, description and position are filled only for the Interval placemark.
			// The name is the GPS time in short-time form, so reports within one minute can share
			// a name.
			if (placemark != null)
			{
				// Title of placemark, appears in tree list in Google Earth
				placemark.name = deviceRecord.gpsTime.ToShortTimeString();
				// Text that replaces the title in Google Earth intself below the placemark
				placemark.Snippet = (Snippet)BuildSignalReport(deviceRecord);


				// Text for the description tag also only shows in Google Earth balloon
				placemark.description = BuildDescription( deviceRecord);

				// Location of the placemark
				placemark.Point = new KmlPoint((float)deviceRecord.gpsLon_Degrees, (float)deviceRecord.gpsLat_Degrees, (float)deviceRecord.gpsAlt_Meters);

				// TimeStamp only needed for KML service
				if (includeTimeStamps)
				{
					TimeStamp ts = new TimeStamp(deviceRecord.gpsTime.ToString(kmlTimeStampFormater));
					placemark.TimeStamp = ts;
				}
			}

			return placemark;
		}


		/// <summary>
		/// Maps a quality to its style Id and bumps the matching counter. A value outside the four
		/// cases falls back to #SigQualNoConnection without being counted.
		/// </summary>
		private String GetSignalQualityStyleName (SignalQuality sigQual)
		{
			String styleName = "#SigQualNoConnection";
			switch (sigQual)
			{
				case  SignalQuality.High:
					styleName = "#SigQualHigh";
					countHigh++;
					break;

				case SignalQuality.Medium:
					styleName = "#SigQualMedium";
					countMedium++;
					break;

				case SignalQuality.Low:
					styleName = "#SigQualLow";
					countQualLow++;
					break;

				case SignalQuality.NoConnection:
					styleName = "#SigQualNoConnection";
					countQualNoConnection++;
					break;
			}


			return styleName;
		}

		#endregion // Device Path Event Placemarks

		#region Logos
		private void AddLogoOverlay(KMLRoot kml)
		{
			// Pins the image's overlay point 0,0 to screen point 0,0.02; drawOrder 100 draws it
			// over features with a lower drawOrder.
			ScreenOverlay logo = new ScreenOverlay();
			logo.screenXY = new ScreenOverlay.ScreenXYClass();
			logo.overlayXY = new ScreenOverlay.OverlayXYClass();
			logo.overlayXY.x = 0.0;
			logo.overlayXY.y = 0.0;
			logo.screenXY.x = 0.0;
			logo.screenXY.y = .02;
			logo.name = "Slingshot Logo";
			logo.drawOrder = 100;
			// Loaded from GraphicsBaseURL as it stands when the root is created.
			logo.Icon.href = graphicsBaseURL + "SigQualBanner.gif";
			kml.Document.Add(logo);
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// Builds HTML balloon text, one field per line separated by &lt;/BR&gt; tags. The delay
		/// line appears only for NoConnection reports. For example, 50 KPH ends the text with
		/// Speed: 50.0KPH 31.0MPH.
		/// </summary>
		private String BuildDescription( SlingshotDBRecordReport deviceRecord)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Event: {0} ({1})</BR>", deviceRecord.eventType, deviceRecord.eventString);

			sb.AppendFormat("Time:  {0}</BR>", deviceRecord.gpsTime.ToString());
			if (deviceRecord.cellQualityCode == SignalQuality.NoConnection)
			{
				sb.AppendFormat("Delay: {0} Seconds</BR>", deviceRecord.gpsToServerTimeDifference.TotalSeconds);
			}

			sb.AppendFormat("{0}</BR>", BuildSignalReport(deviceRecord));
			sb.AppendFormat("Speed: {0:F1}KPH {1:F1}MPH", deviceRecord.gpsSOG_KPH, deviceRecord.gpsSOG_KPH * KPH2MPH);

			return sb.ToString();
		}

		private String BuildSignalReport(SlingshotDBRecordReport deviceRecord)
		{
			// For example, level -85 with Medium quality gives Signal:-85dBm (Medium). This text
			// is also used as the placemark snippet.
			String sigQual = String.Format("Signal:{0}dBm ({1})", deviceRecord.cellSignalLevel_dBm, deviceRecord.cellQualityCode.ToString());
			return sigQual;
		}

		/// <summary>
		/// Default LogMessage target that discards every message.
		/// </summary>
		private void NullLogMessage(String tag, String message)
		{
		}

		#endregion // Helper Methods
	}


}
