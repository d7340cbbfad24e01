using alleNor.GeoConv.Properties;

namespace alleNor.GeoConv.Datums {
	/// <summary>
	/// Identity converter: both directions return the input unchanged, so WGS84 is the pivot datum.
	/// </summary>
	public class WGS84 : IDatumConverter {
		public string Name {
			get { return Resources.DatumWGS84_ETRS89; }
		}

		public GeoCoordinates FromWGS84(GeoCoordinates src) {
			return src;
		}

		public GeoCoordinates ToWGS84(GeoCoordinates src) {
			return src;
		}
	}
}
