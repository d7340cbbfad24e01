/*
 * ED50 conversions delegate to Datum with the ED50 settings: FromWGS84 passes coordinates as given
 * and converts the result to degrees.
 */
using alleNor.GeoConv.GeoTrans;

namespace alleNor.GeoConv.Datums {
	public class ED50 : IDatumConverter {
		public string Name {
			get { return "ED50"; }
		}

		public GeoCoordinates FromWGS84(GeoCoordinates src) {
			return Datum.FromWGS84(GeoTrans.Datum.DatumSettings.ED50, src).ToDeg();
		}

		public GeoCoordinates ToWGS84(GeoCoordinates src) {
			GeoCoordinates.GeoCoordinatesRad rad = src.ToRad();
			// The reverse direction passes radians, taken from ToRad.
			return Datum.ToWGS84(GeoTrans.Datum.DatumSettings.ED50, rad.LatitudeRad, rad.LongitudeRad);
		}
	}
}
