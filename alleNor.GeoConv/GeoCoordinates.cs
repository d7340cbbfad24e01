/*
 * Holds a position as plain decimal degrees, the form every notation converts to and from through
 * FromGeoCoordinates and ToGeoCoordinates. TryParse relies on the base Split to turn the text into
 * latitude and longitude, in that order, with hemisphere letters already turned into signs. It
 * then range-checks each value. ToRad and the nested struct move between degrees and radians.
 * ToString writes hemisphere letters in place of signs.
 */
using System;

namespace alleNor.GeoConv
{
    /// <summary>
    /// Plain decimal degrees. Latitude is limited to ±90 and longitude to ±180 when parsing.
    /// </summary>
    public class GeoCoordinates : GeoCoordinatesBase
    {
        // ******************************************************************
        public override String Name
        {
            get { return Properties.Resources.GeoDegName; }
        }

        // ******************************************************************
        public GeoCoordinates(Double latitude, Double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        /// <summary>
        /// Leaves both values at 0 until FromGeoCoordinates or a successful TryParse fills them.
        /// </summary>
        public GeoCoordinates()
        {
        }

        // ******************************************************************
        public GeoCoordinatesRad ToRad()
        {
            // Divides by 180/π, so 180° becomes π.
            return GeoCoordinatesRad.FromDeg(this);
        }

        // ******************************************************************
        public struct GeoCoordinatesRad
        {
            /// <summary>
            /// Degrees per radian (180/π).
            /// </summary>
            private const Double TO_DEG = 180 / Math.PI;
            public readonly Double LatitudeRad;
            public readonly Double LongitudeRad;

            public GeoCoordinatesRad(Double latitudeRad, Double longitudeRad)
            {
                LatitudeRad = latitudeRad;
                LongitudeRad = longitudeRad;
            }

            public GeoCoordinates ToDeg()
            {
                // Multiplies by 180/π, so π/2 radians gives 90.
                return new GeoCoordinates(LatitudeRad * TO_DEG, LongitudeRad * TO_DEG);
            }

            public static GeoCoordinatesRad FromDeg(GeoCoordinates src)
            {
                return new GeoCoordinatesRad(src.Latitude / TO_DEG, src.Longitude / TO_DEG);
            }
        }

        /// <summary>
        /// Positive values get N or E and negative values get S or W, without a minus sign.
        /// </summary>
        private const String FORMAT_LAT = "00.0000000N;00.0000000S";
        private const String FORMAT_LON = "000.0000000E;000.0000000W";

        public override Boolean TryParse(String value)
        {
            String[] parts = Split(value, 2);

            if (parts == null)
                return false;

            Double result;

            // Split has already moved hemisphere letters into signs and put latitude first.
            if (!TryParse(parts[0], out result))
                return false;

            if ((result < -90d) || (result > 90d))
                return false;

            // Latitude is stored before longitude is checked, so a false return can leave a new
            // latitude next to the old longitude.
            Latitude = result;

            if (!TryParse(parts[1], out result))
                return false;

            // Both bounds are inclusive, so exactly ±180 is accepted.
            if ((result < -180d) || (result > 180d))
                return false;

            Longitude = result;

            return true;
        }

        // ******************************************************************
        public override string ToString()
        {
            // NFI fixes '.' as the decimal separator whatever the current culture is.
            return Latitude.ToString(FORMAT_LAT, NFI) + " " + Longitude.ToString(FORMAT_LON, NFI);
        }
    }
}
