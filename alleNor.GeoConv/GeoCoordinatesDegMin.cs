using System;

namespace alleNor.GeoConv
{
    /// <summary>
    /// Degrees with decimal minutes. The sign belongs to the whole angle: the degrees carry it, the
    /// minutes are kept as a magnitude in 0..&lt;60, and the hemisphere follows the sign of Latitude.
    /// </summary>
    public class GeoCoordinatesDegMin : GeoCoordinatesBase
    {
        internal Int32 _latDeg = 0;
        internal Double _latMin = 0.0d;
        internal Int32 _lonDeg = 0;
        internal Double _lonMin = 0.0d;

        public override String Name
        {
            get
            {
                return Properties.Resources.GeoDegMinName;
            }
        }

        public override void FromGeoCoordinates(GeoCoordinates src)
        {
            base.FromGeoCoordinates(src);
            // The cast truncates toward zero and the minutes are taken as a magnitude, e.g. -52.5
            // gives -52 and 30.
            _latDeg = (int)Latitude;
            _latMin = Math.Abs(Latitude - _latDeg) * 60.0d;
            _lonDeg = (int)Longitude;
            _lonMin = Math.Abs(Longitude - _lonDeg) * 60.0d;
        }

        public override Boolean TryParse(String value)
        {
            String[] parts = Split(value, 4);

            if (parts == null)
                return false;

            Int32 intRes;
            if (!Int32.TryParse(parts[0], out intRes))
                return false;
            if ((intRes < -90) || (intRes > 90))
                return false;
            _latDeg = intRes;

            Double dblRes;
            if (!TryParse(parts[1], out dblRes))
                return false;
            // Minutes cannot carry a sign, so only the degree part can be negative.
            if ((dblRes < 0.0d) || (dblRes >= 60.0d))
                return false;
            _latMin = dblRes;

            if (!Int32.TryParse(parts[2], out intRes))
                return false;
            if ((intRes < -180) || (intRes > 180))
                return false;
            _lonDeg = intRes;

            if (!TryParse(parts[3], out dblRes))
                return false;
            if ((dblRes < 0.0d) || (dblRes >= 60.0d))
                return false;
            _lonMin = dblRes;

            // The sign of the degree part applies to the whole angle, so "-52 30" becomes -52.5;
            // it is read from the text, because "-0" parses as 0.
            Latitude = (parts[0].StartsWith("-") ? -1 : 1) * (Math.Abs(_latDeg) + (_latMin / 60d));
            Longitude = (parts[2].StartsWith("-") ? -1 : 1) * (Math.Abs(_lonDeg) + (_lonMin / 60d));

            return true;
        }

        private const String FORMAT_MIN = "00.0000";

        public override string ToString()
        {
            // Hemisphere comes from the sign of the whole angle, so a value between 0 and -1 degree
            // prints as S.
            return String.Format("{0:00}°{1}'{2} {3:000}°{4}'{5}",
                                 Math.Abs(_latDeg), _latMin.ToString(FORMAT_MIN, NFI), Latitude < 0 ? 'S' : 'N',
                                 Math.Abs(_lonDeg), _lonMin.ToString(FORMAT_MIN, NFI), Longitude < 0 ? 'W' : 'E');
        }
    }
}
