/*
 * Contract for converting coordinates between a named datum and WGS84.
 */
namespace alleNor.GeoConv.Datums {
	public interface IDatumConverter {
		string Name { get; }

		GeoCoordinates FromWGS84(GeoCoordinates src);

		GeoCoordinates ToWGS84(GeoCoordinates src);
	}
}
