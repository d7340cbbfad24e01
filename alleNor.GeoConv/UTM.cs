/*
 * Converts between geographic coordinates and UTM zone, hemisphere, easting and northing through
 * GeoTrans.UTM, and parses and prints the text form. The constructor builds the regex from a
 * template whose hemisphere character class a subclass can replace. _hemisphere is the letter
 * shown and parsed, and _hemisphereNS is the N or S passed to GeoTrans; here the two are equal.
 */
using System;
using System.Text.RegularExpressions;
using alleNor.GeoConv.GeoTrans;

namespace alleNor.GeoConv
{
    public class UTM : SimpleCoordinateSystemConverter
    {
        internal Int32 _zone;
        internal Char _hemisphere;
        internal Char _hemisphereNS;
        internal Int32 _easting;
        internal Int32 _northing;

        /// <summary>
        /// Matches a two-digit zone and one letter from the substituted class. Then come either 6
        /// plus 7 digits written together, or up to 6 and up to 7 digits with a separator between.
        /// The numbers may also be left out entirely.
        /// </summary>
        protected static readonly String UTM_PATTERN_BASE =
            @"(\d{2})\s*([%hemisphere]{1})\s*(?:(\d{6})(\d{7})|(\d{1,6})?(?:[\s,\.;/]+(\d{1,7})))?";
        protected Regex _utmPattern;
        protected const String HEMISPHERE = "%hemisphere";

        public override String Name
        {
            get { return Properties.Resources.UTMName; }
        }

        public UTM()
        {
            _utmPattern = new Regex(UTM_PATTERN_BASE.Replace(HEMISPHERE, "NS"));
        }

        // ******************************************************************
        public override void FromGeoCoordinates(GeoCoordinates src)
        {
            GeoCoordinates.GeoCoordinatesRad geoRad = src.ToRad();
            Double easting, northing;
            GeoTrans.UTM.ThrowOnError(GeoTrans.UTM.Convert_Geodetic_To_UTM(geoRad.LatitudeRad, geoRad.LongitudeRad, out _zone, out _hemisphereNS, out easting, out northing));
            _hemisphere = _hemisphereNS;
            // The casts truncate to whole metres.
            _easting = (int)easting;
            _northing = (int)northing;
        }

        public override GeoCoordinates ToGeoCoordinates()
        {
            Double latitudeRad;
            Double longitudeRad;
            GeoTrans.UTM.ThrowOnError(GeoTrans.UTM.Convert_UTM_To_Geodetic(
                _zone, _hemisphereNS, _easting, _northing, out latitudeRad, out longitudeRad));
            return new GeoCoordinates.GeoCoordinatesRad(latitudeRad, longitudeRad).ToDeg();
        }

        public override Boolean TryParse(String value)
        {
            if (String.IsNullOrEmpty(value))
                return false;
            value = value.Trim().ToUpperInvariant();

            Match match = _utmPattern.MatchOrNull(value);
            if (match == null)
                return false;

            GroupCollection groups = match.Groups;
            if (groups.Count != 7)
                return false;

            _zone = int.Parse(groups[1].Value);
            _hemisphere = groups[2].Value[0];
            _hemisphereNS = _hemisphere;
            // Groups 3 and 4 hold the joined form, and groups 5 and 6 hold the separated one.
            String eastingStr = (groups[3].Length == 0) ? groups[5].Value : groups[3].Value;
            String northingStr = (groups[4].Length == 0) ? groups[6].Value : groups[4].Value;

            // Short values are padded on the right, so digits count from the left, e.g. "32U 691
            // 5335" gives 691000 and 5335000. An absent easting becomes 0 and fails the
            // 100000..900000 check, while the northing has no range check.
            _easting = Int32.Parse(eastingStr.PadRight(6, '0'));
            if ((_easting < 100000) || (_easting > 900000))
                return false;
            _northing = Int32.Parse(northingStr.PadRight(7, '0'));

            return true;
        }

        public override String ToString()
        {
            return String.Format("{0:00} {1} {2} {3}", _zone, _hemisphere,
                _easting.ToString().PadLeft(6, '0'), _northing.ToString().PadLeft(7, '0'));
        }

    }
}
