/*
 * Holds a mutable position as three meter values. Both constructors delegate to Set, the
 * two-argument one passing 0.0 for Z, and the properties allow later changes.
 */
namespace NavigationMath
{
	class XYZMeters
	{
		private double x;
		private double y;
		private double z;

		public double X { get { return x; } set { x = value; } }
		public double Y { get { return y; } set { y = value; } }
		public double Z { get { return z; } set { z = value; } }

		public XYZMeters( double xMeters, double yMeters)
		{
			Set( xMeters, yMeters, 0.0);
		}

		public XYZMeters(double xMeters, double yMeters, double zMeters)
		{
			Set(xMeters, yMeters, zMeters);
		}

		public void Set (double xMeters, double yMeters, double zMeters)
		{
			X = xMeters;
			Y = yMeters;
			Z = zMeters;
		}
	}
}
