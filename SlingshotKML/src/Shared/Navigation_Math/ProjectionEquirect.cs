using System;

namespace NavigationMath
{
    /// <summary>
    /// This class creates a cartesian XYZ system about a given reference point,
    /// and calculates the XYZ given a course.  This class is used to calculate the
    /// distance between samples relative to the reference point (sample point).
    /// 
    /// The XYZ system is calculated relative to the refernce points latitude: 
    ///     +X is east, +Y is north, and +Z is up
    /// </summary>
    internal class ProjectionEquirect
    {
        // World Geodetic System (WGS) 84
        // Appendix A – WGS-84 Parameters
        const double a = 6378137.0;		// semi-major axis in meters
        const double sqe = 0.006694379990141316;  // Square eccentricity

        /// <summary>
        /// Meters per radian of longitude, fixed at the reference latitude.
        /// </summary>
        double dxdlon;
        /// <summary>
        /// Meters per radian of latitude, fixed at the reference latitude. Error grows with
        /// distance from the reference.
        /// </summary>
        double dydlat;

        LatLonHgt reference;
        public LatLonHgt Reference
        {
            get { return reference; }
        }

        public ProjectionEquirect(LatLonHgt referencePosition)
        {
            reference = referencePosition;
            // Latitude and longitude are in radians here, since Math.Sin takes radians.
            double sinphi = System.Math.Sin(reference.Latitude);
            double eSin2phi = 1.0 / (1.0 - sqe * sinphi * sinphi);
            // This is the prime-vertical radius a/sqrt(1 - e²sin²φ). At the equator it is 6378137
            // m.
            double rn = a * System.Math.Sqrt(eSin2phi);
            dxdlon = (rn + reference.Height) * System.Math.Cos(reference.Latitude);

            // This is the meridian radius a(1-e²)/(1-e²sin²φ)^1.5 plus height. At the equator with
            // zero height it gives 6378137 × 0.99330562 ≈ 6335439 m per radian.
            dydlat = (eSin2phi * rn * (1.0 - sqe)) + reference.Height;
        }

        public XYZMeters Project(LatLonHgt position)
        {
            XYZMeters xyzPoint;
            
            double x = (position.Longitude - reference.Longitude) * dxdlon;
            double y = (position.Latitude - reference.Latitude) * dydlat;
            double z = position.Height - reference.Height;
            xyzPoint = new XYZMeters(x, y, z);
            return xyzPoint;
        }

        /// <summary>
        /// Revert back to Latitude, Longitude, and Height using this method
        /// </summary>
        /// <param name="xyzPoint">Given an XYZ representation of a point</param>
        /// <returns>it will return the Lat, Lon, Hgt</returns>
        public LatLonHgt Inverse(XYZMeters xyzPoint)
        {
            LatLonHgt lonLatHgt;
            // This exactly undoes Project, because both are linear in the same two scale factors.
            double dLon = reference.Longitude + xyzPoint.X / dxdlon;
            double dLat = reference.Latitude + xyzPoint.Y / dydlat;
            double h1 = reference.Height + xyzPoint.Z;
            // The constructor takes latitude first, then longitude.
            lonLatHgt = new LatLonHgt(dLat, dLon, h1);

            return lonLatHgt;
        }
    }
}
