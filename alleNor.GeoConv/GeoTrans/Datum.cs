using System;

namespace alleNor.GeoConv.GeoTrans {
	/// <summary>
	/// Datum shifts between WGS84 and a local datum: geodetic to geocentric on the source
	/// ellipsoid, a 7-parameter Helmert transformation (position vector convention), and back to
	/// geodetic on the target ellipsoid. Heights are taken as 0 and dropped.
	/// </summary>
	public static class Datum {
		private const double WGS84_A = 6378137.0;
		private const double WGS84_F = 1 / 298.257223563;
		private const double ARCSEC_TO_RAD = Math.PI / (180 * 3600);

		/// <summary>
		/// Local ellipsoid and the shift from the local datum to WGS84: translations in metres,
		/// rotations in arc seconds, scale in ppm.
		/// </summary>
		public class DatumSettings {
			public static readonly DatumSettings ED50 = new DatumSettings(6378388.0, 1 / 297.0, -87, -98, -121, 0, 0, 0, 0);
			public static readonly DatumSettings PD = new DatumSettings(6377397.155, 1 / 299.1528128, 598.1, 73.7, 418.2, 0.202, 0.045, -2.455, 6.7);

			internal readonly double A, F, Dx, Dy, Dz, Rx, Ry, Rz, Scale;

			public DatumSettings(double a, double f, double dx, double dy, double dz, double rx, double ry, double rz, double ppm) {
				A = a;
				F = f;
				Dx = dx;
				Dy = dy;
				Dz = dz;
				Rx = rx * ARCSEC_TO_RAD;
				Ry = ry * ARCSEC_TO_RAD;
				Rz = rz * ARCSEC_TO_RAD;
				Scale = 1 + ppm * 1e-6;
			}
		}

		public static GeoCoordinates.GeoCoordinatesRad FromWGS84(DatumSettings settings, GeoCoordinates src) {
			GeoCoordinates.GeoCoordinatesRad rad = src.ToRad();
			double[] p = ToGeocentric(WGS84_A, WGS84_F, rad.LatitudeRad, rad.LongitudeRad);
			// Inverse of the Helmert step: remove the translation, then apply the transposed
			// rotation and the inverse scale.
			double x = p[0] - settings.Dx, y = p[1] - settings.Dy, z = p[2] - settings.Dz;
			double[] local = {
				(x + settings.Rz * y - settings.Ry * z) / settings.Scale,
				(-settings.Rz * x + y + settings.Rx * z) / settings.Scale,
				(settings.Ry * x - settings.Rx * y + z) / settings.Scale
			};
			return ToGeodetic(settings.A, settings.F, local);
		}

		public static GeoCoordinates ToWGS84(DatumSettings settings, double latitudeRad, double longitudeRad) {
			double[] p = ToGeocentric(settings.A, settings.F, latitudeRad, longitudeRad);
			double s = settings.Scale;
			double[] wgs = {
				settings.Dx + s * (p[0] - settings.Rz * p[1] + settings.Ry * p[2]),
				settings.Dy + s * (settings.Rz * p[0] + p[1] - settings.Rx * p[2]),
				settings.Dz + s * (-settings.Ry * p[0] + settings.Rx * p[1] + p[2])
			};
			return ToGeodetic(WGS84_A, WGS84_F, wgs).ToDeg();
		}

		private static double[] ToGeocentric(double a, double f, double latitude, double longitude) {
			double e2 = f * (2 - f);
			double sinLat = Math.Sin(latitude);
			double n = a / Math.Sqrt(1 - e2 * sinLat * sinLat);
			return new[] {
				n * Math.Cos(latitude) * Math.Cos(longitude),
				n * Math.Cos(latitude) * Math.Sin(longitude),
				n * (1 - e2) * sinLat
			};
		}

		private static GeoCoordinates.GeoCoordinatesRad ToGeodetic(double a, double f, double[] p) {
			double e2 = f * (2 - f);
			double r = Math.Sqrt(p[0] * p[0] + p[1] * p[1]);
			double latitude = Math.Atan2(p[2], r * (1 - e2));
			// Converges to well below a millimetre within a few steps near the ellipsoid surface.
			for (int i = 0; i < 10; i++) {
				double sinLat = Math.Sin(latitude);
				double n = a / Math.Sqrt(1 - e2 * sinLat * sinLat);
				latitude = Math.Atan2(p[2] + e2 * n * sinLat, r);
			}
			return new GeoCoordinates.GeoCoordinatesRad(latitude, Math.Atan2(p[1], p[0]));
		}
	}
}
