/*
 * Converts between geographic coordinates and Gauss-Krüger zone, easting and northing in 3-degree
 * zones, and reads and writes the "R … H …" text form. Each direction first sets the TranMerc
 * projection parameters for the zone's central meridian with a separate call and only then
 * converts, so that setup has to come before every conversion. The zone, easting and northing
 * fields are the only state: FromGeoCoordinates or TryParse fill them, and ToGeoCoordinates and
 * ToString read them.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using alleNor.GeoConv.Datums;
using alleNor.GeoConv.GeoTrans;

namespace alleNor.GeoConv
{
    using System.Diagnostics;

    [DebuggerDisplay("{Name}: {ToString()}")]
    public class GaussKrueger : SimpleCoordinateSystemConverter
    {
        /// <summary>
        /// Ellipsoid semi-major axis in metres and flattening, passed to TranMerc in both
        /// directions.
        /// </summary>
        private const Double GK_a = 6377397.155;
        private const Double GK_f = 1 / 299.1528128;
        /// <summary>
        /// TO_ZONE turns radians into units of 3 degrees; FROM_ZONE turns a zone back into its
        /// central meridian in radians, e.g. zone 4 gives 12 degrees.
        /// </summary>
        private const Double TO_ZONE = 180 / (3 * Math.PI);
        private const Double FROM_ZONE = 3 * Math.PI / 180;

        internal Int32 _zone;
        internal Double _easting;
        internal Double _northing;

        // ******************************************************************
        public override String Name
        {
            get { return Properties.Resources.GKName; }
        }

        public override IDatumConverter DefaultDatum
        {
            get { return new PotsdamDatum(); }
        }

        // ******************************************************************
        public override void FromGeoCoordinates(GeoCoordinates src)
        {
            GeoCoordinates.GeoCoordinatesRad geoRad = src.ToRad();
            Double latitudeRad = geoRad.LatitudeRad;
            Double longitudeRad = geoRad.LongitudeRad;
            // Wraps west longitudes into 0..2π, e.g. -1 degree becomes 359 and rounds to zone 120,
            // whose central meridian of 360 degrees is the same as 0.
            if (longitudeRad < 0)
                longitudeRad += 2 * Math.PI;
            // Rounds to the nearest multiple of 3 degrees: 13.4 gives 4.47 and zone 4; Math.Round
            // sends a tie to the even integer, so 13.5 gives 4.5 and also zone 4.
            _zone = (Int32)Math.Round(longitudeRad * TO_ZONE);
            Double central_meridian = _zone * FROM_ZONE;
            TranMerc.ThrowOnError(TranMerc.Set_Transverse_Mercator_Parameters(GK_a, GK_f, 0, central_meridian, 500000, 0, 1));
            ConversationWarnings = TranMerc.ThrowOnError(TranMerc.Convert_Geodetic_To_Transverse_Mercator(
                latitudeRad, longitudeRad, out _easting, out _northing));
        }

        public override GeoCoordinates ToGeoCoordinates()
        {
            double central_meridian = _zone * FROM_ZONE;
            // Sets the parameters again, since the last ones set, by any instance, may belong to
            // another zone.
            TranMerc.Set_Transverse_Mercator_Parameters(GK_a, GK_f, 0, central_meridian, 500000, 0, 1);
            Double latitudeRad, longitudeRad;
            ConversationWarnings = TranMerc.ThrowOnError(TranMerc.Convert_Transverse_Mercator_To_Geodetic(
                _easting, _northing, out latitudeRad, out longitudeRad));
            return new GeoCoordinates.GeoCoordinatesRad(latitudeRad, longitudeRad).ToDeg();
        }

        // ******************************************************************
        private static readonly Regex RH_PATTERN = new Regex(@"(?:[RX](?:ECHTS)?)[\s,:;]*(?<z>\d)[\s,:;]*(?<r>\d+(?:[.,]?\d+))[\s,:;]*(?:[HY](?:OCH)?)[\s,:;]*(?<h>\d+(?:[.,]?\d+))");
        private static readonly Regex HR_PATTERN = new Regex(@"(?:[HY](?:OCH)?)[\s,:;]*(?<h>\d+(?:[.,]?\d+))[\s,:;]*(?:[RX](?:ECHTS)?)[\s,:;]*(?<z>\d)[\s,:;]*(?<r>\d+(?:[.,]?\d+))");
        private const NumberStyles NUMBER_STYLE =
            NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
        private static readonly NumberFormatInfo NFI = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = "" };
        private const string FORMAT = "0";

        public override Boolean TryParse(String value)
        {
            if (String.IsNullOrEmpty(value))
                return false;

            value = value.Trim().ToUpperInvariant();

            Match match = RH_PATTERN.MatchOrNull(value);

            if (match == null)
                match = HR_PATTERN.MatchOrNull(value);

            if (match == null)
                return false;

            GroupCollection groups = match.Groups;
            
            String zoneStr = groups["z"].Value;
            String rStr = groups["r"].Value.Replace(',', '.');
            String hStr = groups["h"].Value.Replace(',', '.');

            // Fields are assigned as each part parses, so a false return can leave the zone or
            // easting already changed.
            if (!Int32.TryParse(zoneStr, out _zone))
                return false;

            if (!Double.TryParse(rStr, NUMBER_STYLE, CultureInfo.InvariantCulture, out _easting))
                return false;

            if (!Double.TryParse(hStr, NUMBER_STYLE, CultureInfo.InvariantCulture, out _northing))
                return false;

            return true;
        }

        // ******************************************************************
        public override String ToString()
        {
            return String.Format("R: {0}{1} H: {2}",
                _zone, _easting.ToString(FORMAT, NFI), _northing.ToString(FORMAT, NFI));
        }
    }
}
