/*
 * Declares a class holding no state, with only an empty constructor.
 */
using KMLib;
using KMLib.Color;
using KMLib.Abstract;
using KMLib.Feature;
using KMLib.Geometry;
using Core.Xml;
using Slingshot.DB;
using System.Timers;

namespace Slingshot.KML
{
	class KMLCreatorSigQualReports
	{
		public KMLCreatorSigQualReports()
		{
		}
	}
}
