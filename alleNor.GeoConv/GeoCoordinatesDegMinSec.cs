/*
 * Reads and writes latitude and longitude as degrees, whole minutes and decimal seconds. TryParse
 * turns the six parts from Split into range-checked fields and then into signed decimal degrees.
 * FromGeoCoordinates goes the other way and derives the fields from Latitude and Longitude.
 * Latitude and Longitude stay the values used for conversion, while the fields serve ToString.
 */
using System;

namespace alleNor.GeoConv
{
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
            // The magnitude is counted in the printed tenths of a second, so 151.2 gives 151°12'00.0"
            // and not 151°11'60.0". Minutes and seconds are magnitudes; the sign stays with the
            // degrees and Latitude.
            long latTenths = (long)Math.Round(Math.Abs(Latitude) * 36000d);
            // For example, -33.8675 gives 1219230 tenths, so 33 degrees, 2032 % 60 = 52 minutes
            // and 30 tenths = 3.0 seconds, with the degrees made -33. Below one degree the degrees
            // become 0 and lose the sign, which Latitude still holds.
            _latDeg = Math.Sign(Latitude) * (int)(latTenths / 36000);
            _latMin = (int)(latTenths / 600 % 60);
            _latSec = latTenths % 600 / 10d;

            long lonTenths = (long)Math.Round(Math.Abs(Longitude) * 36000d);
            _lonDeg = Math.Sign(Longitude) * (int)(lonTenths / 36000);
            _lonMin = (int)(lonTenths / 600 % 60);
            _lonSec = lonTenths % 600 / 10d;
        }

        private const String FORMAT_SEC = "00.0";
        public override Boolean TryParse(String value)
        {
            // Six parts in latitude-first order, with S and W already turned into a minus on the
            // degree part.
            String[] parts = Split(value, 6);

            if (parts == null)
                return false;

            Int32 intRes;
            // Degrees must lie in -90..90 or -180..180, minutes in 0..59 and seconds from 0 to
            // under 60. Fields change as each part passes, so a false return can leave some of
            // them updated while Latitude and Longitude keep their old values.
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

            // The sign of the degree part applies to the whole angle, as in the degree-minute form.
            Latitude = (parts[0].StartsWith("-") ? -1 : 1) * (Math.Abs(_latDeg) + (_latMin / 60d) + (_latSec / 3600d));
            Longitude = (parts[3].StartsWith("-") ? -1 : 1) * (Math.Abs(_lonDeg) + (_lonMin / 60d) + (_lonSec / 3600d));

            return true;
        }

        public override String ToString()
        {
            // Prints magnitudes and takes the hemisphere from the sign of the whole angle, e.g.
            // 33°52'03.0''S 151°12'00.0''E.
            return String.Format("{0:00}°{1:00}'{2}''{3} {4:000}°{5:00}'{6}''{7}",
                                 Math.Abs(_latDeg), _latMin, _latSec.ToString(FORMAT_SEC, NFI), Latitude < 0 ? 'S' : 'N',
                                 Math.Abs(_lonDeg), _lonMin, _lonSec.ToString(FORMAT_SEC, NFI), Longitude < 0 ? 'W' : 'E');
        }
    }
}
