using System;

namespace NavigationMath
{
    /// Primarily an output class for projections when performing inverses (Unproject)
    class LatLonHgt
    {
        // Latitude in radians
        // Range: -pi/2 <= latitude <=pi/2
        double latitude;

        // Longitude in radians
        // Range: -pi <= longitude <=pi
        double longitude;

        // Height above the reference body
        double height;

        public double Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        public double Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }

        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Height defaults to 0.0 when only latitude and longitude are given.
        /// </summary>
        public LatLonHgt(double latDegrees, double lonDegrees)
        {
            Set(latDegrees, lonDegrees, 0.0);
        }
         
        public LatLonHgt(double latDegrees, double lonDegrees, double heightMeters)
        {
            Set(latDegrees, lonDegrees, heightMeters);
        }

        /// <summary>
        /// Stores each value as passed, with no clamping or wrapping into the ranges noted on the
        /// fields. Both constructors route through here.
        /// </summary>
        public void Set(double latDegrees, double lonDegrees, double heightMeters)
        {
            Latitude = latDegrees;
            Longitude = lonDegrees;
            Height = heightMeters;
        }
    } // class LatLonHgt
}
