/*
 * Converts positions to and from MGRS text through the MGRS engine. FromGeoCoordinates has the
 * engine write the text and then parses it with TryParse, so the four string fields are set only
 * by TryParse. ToGeoCoordinates joins those fields into one string and hands it back to the
 * engine. TryParse checks only the shape of the text; the engine checks zones, letters and ranges.
 */
using System;
using System.Text.RegularExpressions;
using alleNor.GeoConv.GeoTrans;

namespace alleNor.GeoConv
{
    /// <summary>
    /// UTM reference grid (MGRS), e.g. "33U UU 89932 19722": zone, latitude band, 100 km square,
    /// then easting and northing with the same number of digits. The letters are checked by the
    /// engine, so a misspelt square reaches it and shows its error.
    /// </summary>
    public class UTMREF : SimpleCoordinateSystemConverter
    {
        /// <summary>
        /// Five digits per coordinate, which is a 1 m grid.
        /// </summary>
        private const Int32 PRECISION = 5;
        /// <summary>
        /// Groups: 1 is the zone, 2 the band letter, 3 the square letters. Then comes either groups
        /// 4 and 5 as separate easting and northing, or group 6 as one run of digits.
        /// </summary>
        private static readonly Regex UTMREF_PATTERN =
            new Regex(@"(\d{1,2})\s*([A-Z])\s*([A-Z]{2})\s*(?:(\d{1,5})\s+(\d{1,5})|(\d{2,10}))");

        internal String _zoneBand;
        internal String _square;
        internal String _easting;
        internal String _northing;

        public override String Name
        {
            get { return Properties.Resources.UTMREFName; }
        }

        // ******************************************************************
        public override void FromGeoCoordinates(GeoCoordinates src)
        {
            GeoCoordinates.GeoCoordinatesRad geoRad = src.ToRad();
            // The engine writes a NUL-terminated string into this buffer, and only the text before
            // the first NUL is parsed.
            Char[] mgrs = new Char[32];
            MGRS.ThrowOnError(MGRS.Convert_Geodetic_To_MGRS(geoRad.LatitudeRad, geoRad.LongitudeRad, PRECISION, mgrs));
            if (!TryParse(new String(mgrs, 0, Array.IndexOf(mgrs, '\0'))))
                MGRS.ThrowOnError(MGRS.Error.MGRS_STRING_ERROR);
        }

        public override GeoCoordinates ToGeoCoordinates()
        {
            Double latitudeRad;
            Double longitudeRad;
            MGRS.ThrowOnError(MGRS.Convert_MGRS_To_Geodetic(
                _zoneBand + _square + _easting + _northing, out latitudeRad, out longitudeRad));
            return new GeoCoordinates.GeoCoordinatesRad(latitudeRad, longitudeRad).ToDeg();
        }

        public override Boolean TryParse(String value)
        {
            if (String.IsNullOrEmpty(value))
                return false;

            // The input is upper-cased before matching, so lowercase input such as
            // "33uuu8993219722" is accepted.
            Match match = UTMREF_PATTERN.MatchOrNull(value.Trim().ToUpperInvariant());
            if (match == null)
                return false;

            GroupCollection groups = match.Groups;
            String easting = groups[4].Value;
            String northing = groups[5].Value;
            // Digits without a blank are split in the middle.
            if (groups[6].Length > 0)
            {
                // With an odd count the northing gets the extra digit, e.g. 9 digits give 4 + 5,
                // and the length check below then rejects the text.
                Int32 half = groups[6].Length / 2;
                easting = groups[6].Value.Substring(0, half);
                northing = groups[6].Value.Substring(half);
            }
            // The fields are set only after this check, so rejected text leaves the previous
            // values in place.
            if (easting.Length != northing.Length)
                return false;

            _zoneBand = groups[1].Value + groups[2].Value;
            _square = groups[3].Value;
            _easting = easting;
            _northing = northing;
            return true;
        }

        public override String ToString()
        {
            return String.Format("{0} {1} {2} {3}", _zoneBand, _square, _easting, _northing);
        }
    }
}
