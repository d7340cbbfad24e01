/*
 * Shared base for latitude/longitude text formats. It turns free text into a fixed number of
 * signed numeric parts, keeps the position as decimal-degree Latitude and Longitude, and links
 * that position to a map. Subclasses call Split with their part count, range-check the parts and
 * then set Latitude and Longitude. Split cleans the text, SplitValue breaks it into parts, and
 * SwapLongLat puts latitude first and turns hemisphere letters into signs.
 */
using alleNor.GeoConv.Datums;
using alleNor.GeoConv.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace alleNor.GeoConv
{
    [DebuggerDisplay("{Name}: {ToString()}")]
    public abstract class GeoCoordinatesBase : BaseCoordinateSystemConverter
    {
        protected static readonly Char[] HEMISPHERES = "SNEW".ToCharArray();
        protected static readonly Char[] HEMISPHERE_SW = "SW".ToCharArray();

        protected const String FORMAT_BOTH = "0.0000000";
        private const NumberStyles NUMBER_STYLE =
            NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
        protected static readonly NumberFormatInfo NFI = new NumberFormatInfo
        {
            NumberDecimalSeparator = ".",
            NumberGroupSeparator = "",
            NumberDecimalDigits = 7
        };

        public Double Latitude { get; protected set; }

        public Double Longitude { get; protected set; }

        /// <summary>
        /// Plain degrees need no projection, so the getter returns null whatever the protected
        /// setter stored.
        /// </summary>
        public override String ConversationWarnings
        {
            get { return null; }
        }

        #region Faszination Regex
        /// <summary>
        /// German hemisphere words such as "NÖRDL. B." or "ÖSTLICHE LÄNGE" are reduced to N, S, E
        /// or W before splitting.
        /// </summary>
        private static readonly Regex N_PATTERN = new Regex(@"NÖRDL(?:\.|ICHE)?\s+B(?:\.|REITE)?");
        private static readonly Regex S_PATTERN = new Regex(@"SÜDL(?:\.|ICHE)?\s+B(?:\.|REITE)?");
        private static readonly Regex E_PATTERN = new Regex(@"ÖSTL(?:\.|ICHE)?\s+L(?:\.|ÄNGE)?");
        private static readonly Regex W_PATTERN = new Regex(@"WESTL(?:\.|ICHE)?\s+L(?:\.|ÄNGE)?");
        /// <summary>
        /// Spaces, commas, semicolons, colons, degree signs and quote or apostrophe marks all
        /// collapse into one separator.
        /// </summary>
        private static readonly Regex WHITESPACE_PATTERN = new Regex(@"[\s,;:°'´`""]+");
        /// <summary>
        /// Removes the space before a hemisphere letter so the letter sticks to the preceding
        /// number, e.g. "52 30 N" becomes "52 30N".
        /// </summary>
        private static readonly Regex HEMISPHERE_PATTERN = new Regex(@"\s([NSEW])");
        #endregion

        protected String[] Split(String value, Int32 expectedCount)
        {
            if (String.IsNullOrEmpty(value))
                return null;

            value = value.Trim().ToUpper();
            // Exactly two commas are taken as decimal commas, e.g. "52,5N 13,4E" becomes "52.5N
            // 13.4E"; any other count of commas is treated as separators below.
            if (value.ToCharArray().Count(x => x == ',') == 2)
                value = value.Replace(',', '.');
            value = N_PATTERN.Replace(value, "N");
            value = S_PATTERN.Replace(value, "S");
            value = E_PATTERN.Replace(value, "E");
            value = W_PATTERN.Replace(value, "W");
            value = WHITESPACE_PATTERN.Replace(value, " ").Trim();
            value = HEMISPHERE_PATTERN.Replace(value, "$1");

            String[] result = SplitValue(value, expectedCount);
            if (result != null)
                SwapLongLat(ref result);

            return result;
        }

        private String[] SplitValue(String value, Int32 expectedCount)
        {
            String[] parts = value.Split(' ');

            // Accepts the expected count, or one fewer when a hemisphere letter joins the last
            // latitude part to the first longitude part with no space between.
            if ((parts.Length > expectedCount) || (parts.Length < expectedCount - 1))
                return null;

            if (parts.Length == expectedCount)
                return parts;

            // Index of the last latitude part: 0 for two parts, 1 for four, 2 for six.
            Int32 lastLatitudeIndex = (expectedCount - 2) >> 1;

            Int32 hemisphereIndex = parts[lastLatitudeIndex].IndexOfAny(HEMISPHERES);

            if ((hemisphereIndex < 0) || (hemisphereIndex == value.Length - 1))
                return null;

            // With four parts, "52 30N13 24E" splits into ["52","30N13","24E"]; the middle part is
            // cut after the N into "30N" and "13", giving ["52","30N","13","24E"].
            String[] result = new String[expectedCount];

            if (lastLatitudeIndex > 0)
            {
                Array.Copy(parts, result, lastLatitudeIndex);
                Array.Copy(parts, lastLatitudeIndex + 1, result, lastLatitudeIndex + 2, lastLatitudeIndex);
            }

            result[lastLatitudeIndex] = parts[lastLatitudeIndex].Substring(0, hemisphereIndex + 1);
            result[lastLatitudeIndex + 1] = parts[lastLatitudeIndex].Substring(hemisphereIndex + 1);

            return result;
        }

        private void SwapLongLat(ref String[] parts)
        {
            // If the first half ends in E or W, longitude came first and the halves are swapped.
            // Then any half whose last part ends in a hemisphere letter loses that letter, and S
            // or W puts a minus before the half's degree part, e.g. ["13","24E","52","30S"]
            // becomes ["-52","30","13","24"].
            Int32 length = parts.Length >> 1;
            Char hemisphere = parts[length-1].Last();
            if ((hemisphere == 'E') || (hemisphere == 'W'))
            {
                String[] swap = new string[length];
                Array.Copy(parts, swap, length);
                Array.Copy(parts, length, parts, 0, length);
                Array.Copy(swap, 0, parts, length, length);
            }

            for (Int32 i = 0; i < 2; i++)
            {
                Int32 index = ((i + 1) * length) - 1;
                Char hemis = parts[index].Last();
                if (HEMISPHERES.Contains(hemis))
                {
                    Int32 degreeIndex = i * length;
                    if (HEMISPHERE_SW.Contains(hemis))
                        parts[degreeIndex] = "-" + parts[degreeIndex];
                    parts[index] = parts[index].Substring(0, parts[index].Length - 1);
                }
            }
        }

        /// <summary>
        /// Uses the invariant culture and allows only a leading sign and a decimal point, so
        /// thousands separators, exponents and surrounding spaces fail.
        /// </summary>
        protected Boolean TryParse(String value, out Double result)
        {
            return Double.TryParse(value, NUMBER_STYLE, CultureInfo.InvariantCulture, out result);
        }

        // ******************************************************************
        public override Boolean SupportsHyperlink
        {
            get { return true; }
        }

        public override String HyperlinkTooltip
        {
            get { return Properties.Resources.OpenInGoogleMaps; }
        }

        public override void ActivateHyperlink(IDatumConverter datumConverter)
        {
            // The link is always built from WGS84 degrees with seven decimals, e.g.
            // "52.5000000,13.4000000", passed to OpenUrl with the HyperlinkUrl setting or a Google
            // Maps template as fallback.
            GeoCoordinates gc = datumConverter.ToWGS84(ToGeoCoordinates());
            HyperlinkHelper.OpenUrl(ReadSetting("HyperlinkUrl") ?? "https://www.google.de/maps/?q=%s",
                gc.Latitude.ToString(FORMAT_BOTH, NFI) + "," +
                gc.Longitude.ToString(FORMAT_BOTH, NFI));
        }

        public override IDatumConverter DefaultDatum
        {
            get { return new WGS84(); }
        }

        public override IList<String> SettingsKeys
        {
            get { return new String[] {"HyperlinkUrl"}; }
        }

        /// <summary>
        /// Makes every subclass read its settings under the GeoCoordinates type name, so one
        /// HyperlinkUrl entry serves all of them.
        /// </summary>
        public override System.Type SettingsKeyType
        {
            get { return typeof(GeoCoordinates); }
        }

        public override System.Resources.ResourceManager SettingsKeyResourceManager
        {
            get { return GeoConv.Properties.Resources.ResourceManager; }
        }


        public override void FromGeoCoordinates(GeoCoordinates src)
        {
            Latitude = src.Latitude;
            Longitude = src.Longitude;
        }

        public override GeoCoordinates ToGeoCoordinates()
        {
            return new GeoCoordinates(Latitude, Longitude);
        }

    }
}
