/*
 * Variant of UTM that shows and parses the latitude band letter instead of N or S, while GeoTrans
 * still receives N or S through _hemisphereNS.
 */
using System;
using System.Text.RegularExpressions;
using alleNor.GeoConv.GeoTrans;

namespace alleNor.GeoConv
{
    public class UTMLatBand : UTM
    {
        public UTMLatBand()
        {
            _utmPattern = new Regex(UTM_PATTERN_BASE.Replace(HEMISPHERE, "C-HJ-NP-X"));
        }

        private static readonly Char[] LAT_BANDS = @"CDEFGHJKLMNPQRSTUVWX".ToCharArray();

        // ******************************************************************
        public override String Name
        {
            get { return Properties.Resources.UTMLatBandName; }
        }

        // ******************************************************************
        public override void FromGeoCoordinates(GeoCoordinates src)
        {
            base.FromGeoCoordinates(src);
            _hemisphere = CalcLatBand(src.Latitude);
        }

        // ******************************************************************
        internal static Char CalcLatBand(Double latitude)
        {
            // Negative values are floored so bands count from -80 in 8-degree steps: -0.5 gives
            // -1, 79/8 = 9 and 'M', while 0.5 gives 0, 80/8 = 10 and 'N'. Values from 80 to 83
            // stay X, below -80 give B, and 84 or more give Z.
            Int32 latInt = (Int32)((latitude >= 0) ? latitude : Math.Floor(latitude));
            if (latInt < -80)
                return 'B';
            if (latInt >= 84)
                return 'Z';
            if (latInt >= 80)
                return 'X';
            return LAT_BANDS[(latInt + 80) / 8];
        }

        // ******************************************************************
        public override Boolean TryParse(String value)
        {
            Boolean result = base.TryParse(value);
            // Bands N to X lie north of the equator and C to M south of it, so comparing with 'N'
            // gives the hemisphere.
            if (result)
                _hemisphereNS = _hemisphere >= 'N' ? 'N' : 'S';
            return result;
        }

    }
}
