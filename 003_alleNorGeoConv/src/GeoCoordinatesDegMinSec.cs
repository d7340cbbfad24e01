using System;

namespace alleNor.GeoConv
{
    /// <summary>
    /// Degrees, whole minutes and decimal seconds. It derives from GeoCoordinates, so it keeps the
    /// plain ToGeoCoordinates and the hyperlink.
    /// </summary>
    public class GeoCoordinatesDegMinSec : GeoCoordinates
    {
        internal Int32 _latDeg = 0;
        internal Int32 _latMin = 0;
        internal Double _latSec = 0.0d;
        internal Int32 _lonDeg = 0;
        internal Int32 _lonMin = 0;
        internal Double _lonSec = 0.0d;

        public override String Name
        {
            get
            {
                return Properties.Resources.GeoDegMinSecName;
            }
        }

        public override void FromGeoCoordinates(GeoCoordinates src)
        {
            base.FromGeoCoordinates(src);
            _latDeg = (int)Latitude;
            // The degree fraction is turned into minutes, and the fraction of that into seconds.
            // For example, 52.51 gives 52°, 30.6 minutes, then 30' and 36".
            double latminsec = (Latitude - _latDeg) * 60.0d;
            _latMin = (int)latminsec;
            _latSec = (latminsec - _latMin) * 60.0d;

            _lonDeg = (int)Longitude;
            double lonminsec = (Longitude - _lonDeg) * 60.0d;
            _lonMin = (int)lonminsec;
            _lonSec = (lonminsec - _lonMin) * 60.0d;
        }

        private const String FORMAT_SEC = "00.0";
        public override Boolean TryParse(String value)
        {
            // Six parts: latitude in d m s, then longitude in d m s, after Split has reordered
            // them and set their signs.
            String[] parts = Split(value, 6);

            if ((parts == null))
                return false;

            Int32 intRes;
            if (!Int32.TryParse(parts[0], out intRes))
                return false;
            if ((intRes < -90) || (intRes > 90))
                return false;
            _latDeg = intRes;

            if (!Int32.TryParse(parts[1], out intRes))
                return false;
            if ((intRes < 0) || (intRes >= 60))
                return false;
            _latMin = intRes;

            Double dblRes;
            if (!TryParse(parts[2], out dblRes))
                return false;
            if ((dblRes < 0.0d) || (dblRes >= 60.0d))
                return false;
            _latSec = dblRes;

            if (!Int32.TryParse(parts[3], out intRes))
                return false;
            if ((intRes < -180) || (intRes > 180))
                return false;
            _lonDeg = intRes;

            if (!Int32.TryParse(parts[4], out intRes))
                return false;
            if ((intRes < 0) || (intRes >= 60))
                return false;
            _lonMin = intRes;

            if (!TryParse(parts[5], out dblRes))
                return false;
            if ((dblRes < 0.0d) || (dblRes >= 60.0d))
                return false;
            _lonSec = dblRes;

            // Minutes and seconds are added regardless of the sign of the degrees, as in the
            // degree-minute form.
            Latitude = _latDeg + (_latMin / 60d) + (_latSec / 3600d);
            Longitude = _lonDeg + (_lonMin / 60d) + (_lonSec / 3600d);

            return true;
        }

        public override String ToString()
        {
            return String.Format("{0:00}°{1:00}'{2}''{3} {4:000}°{5:00}'{6}''{7}",
                                 Math.Abs(_latDeg), _latMin, _latSec.ToString(FORMAT_SEC, NFI), _latDeg < 0 ? 'S' : 'N',
                                 Math.Abs(_lonDeg), _lonMin, _lonSec.ToString(FORMAT_SEC, NFI), _lonDeg < 0 ? 'W' : 'E');
        }
    }
}
