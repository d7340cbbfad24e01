/*
 * Same pattern as ED50 with PD settings: FromWGS84 returns degrees, ToWGS84 passes radians, and
 * the display name comes from localized resources.
 */
using alleNor.GeoConv.GeoTrans;
using alleNor.GeoConv.Properties;

namespace alleNor.GeoConv.Datums {
	public class PotsdamDatum : IDatumConverter {
		public string Name {
			get { return Resources.DatumPotsdam; }
		}

		public GeoCoordinates FromWGS84(GeoCoordinates src) {
			return Datum.FromWGS84(GeoTrans.Datum.DatumSettings.PD, src).ToDeg();
		}

		public GeoCoordinates ToWGS84(GeoCoordinates src) {
			GeoCoordinates.GeoCoordinatesRad rad = src.ToRad();
			return Datum.ToWGS84(GeoTrans.Datum.DatumSettings.PD, rad.LatitudeRad, rad.LongitudeRad);
		}
	}
}
