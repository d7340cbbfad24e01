/*
 * Declares entry points into the native dtcc.dll library for ellipsoid lookup, transverse
 * Mercator, UTM and MGRS conversion, each grouped in a static class with its own flags enum of
 * return codes. Every native call returns such a code, and callers pass it to that class's
 * ThrowOnError extension. ThrowOnError maps each set bit to a localized resource message and
 * throws ConversationException with the collected messages and a CRLF separator. The TranMerc
 * variant differs: it returns its warning text instead of throwing when only the warning bit is
 * set. All imports use the cdecl convention and ANSI strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using alleNor.GeoConv;
using alleNor.GeoConv.Properties;

namespace alleNor.GeoConv.GeoTrans {
	/// <summary>
	/// Ellipsoid table lookups; ValidateEllipsoid chains the three imports in the order the table
	/// needs.
	/// </summary>
	public static class Ellipse {
		#region ImportedFunctions

		/// <summary>
		/// Each member is a single bit, so one returned value can report several problems at once.
		/// </summary>
		[Flags]
		public enum Error {
			ELLIPSE_NO_ERROR = 0x0000,
			ELLIPSE_FILE_OPEN_ERROR = 0x0001,
			ELLIPSE_INITIALIZE_ERROR = 0x0002,
			ELLIPSE_TABLE_OVERFLOW_ERROR = 0x0004,
			ELLIPSE_NOT_INITIALIZED_ERROR = 0x0008,
			ELLIPSE_INVALID_INDEX_ERROR = 0x0010,
			ELLIPSE_INVALID_CODE_ERROR = 0x0020,
			ELLIPSE_A_ERROR = 0x0040,
			ELLIPSE_INV_F_ERROR = 0x0080,
			ELLIPSE_IN_USE_ERROR = 0x0100,
			ELLIPSE_NOT_USERDEF_ERROR = 0x0200
		};

		/// <summary>
		/// Loads the native ellipsoid table; the lookups below run after it.
		/// </summary>
		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Initialize_Ellipsoids();

		/// <summary>
		/// Resolves an ellipsoid code string, sent as ANSI, to its table index.
		/// </summary>
		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Ellipsoid_Index(
			string Code, out int Index
		);

		/// <summary>
		/// Reads the semi-major axis a and flattening f for a table index.
		/// </summary>
		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Ellipsoid_Parameters(
			 int Index, out double a, out double f
		);

		#endregion

		#region ExportedFunctions

		/// <summary>
		/// Checks each known bit in turn, so a combined code such as 0x0041 yields both the
		/// file-open and axis messages, in enum order.
		/// </summary>
		public static void ThrowOnError(this Error error) {
			if (error == Error.ELLIPSE_NO_ERROR) {
				return;
			}

			List<string> errors = new List<string>();

			if ((error & Error.ELLIPSE_FILE_OPEN_ERROR) == Error.ELLIPSE_FILE_OPEN_ERROR) {
				errors.Add(Resources.ELLIPSE_FILE_OPEN_ERROR);
			}

			if ((error & Error.ELLIPSE_INITIALIZE_ERROR) == Error.ELLIPSE_INITIALIZE_ERROR) {
				errors.Add(Resources.ELLIPSE_INITIALIZE_ERROR);
			}

			if ((error & Error.ELLIPSE_TABLE_OVERFLOW_ERROR) == Error.ELLIPSE_TABLE_OVERFLOW_ERROR) {
				errors.Add(Resources.ELLIPSE_TABLE_OVERFLOW_ERROR);
			}

			if ((error & Error.ELLIPSE_NOT_INITIALIZED_ERROR) == Error.ELLIPSE_NOT_INITIALIZED_ERROR) {
				errors.Add(Resources.ELLIPSE_NOT_INITIALIZED_ERROR);
			}

			if ((error & Error.ELLIPSE_INVALID_INDEX_ERROR) == Error.ELLIPSE_INVALID_INDEX_ERROR) {
				errors.Add(Resources.ELLIPSE_INVALID_INDEX_ERROR);
			}

			if ((error & Error.ELLIPSE_INVALID_CODE_ERROR) == Error.ELLIPSE_INVALID_CODE_ERROR) {
				errors.Add(Resources.ELLIPSE_INVALID_CODE_ERROR);
			}

			if ((error & Error.ELLIPSE_A_ERROR) == Error.ELLIPSE_A_ERROR) {
				errors.Add(Resources.A_ERROR);
			}

			if ((error & Error.ELLIPSE_INV_F_ERROR) == Error.ELLIPSE_INV_F_ERROR) {
				errors.Add(Resources.INV_F_ERROR);
			}

			if ((error & Error.ELLIPSE_IN_USE_ERROR) == Error.ELLIPSE_IN_USE_ERROR) {
				errors.Add(Resources.ELLIPSE_IN_USE_ERROR);
			}

			if ((error & Error.ELLIPSE_NOT_USERDEF_ERROR) == Error.ELLIPSE_NOT_USERDEF_ERROR) {
				errors.Add(Resources.ELLIPSE_NOT_USERDEF_ERROR);
			}

			// Bits outside the enum still need a message: 0x0400 matches no check, and a Flags
			// enum prints an undefined bit as its number, "1024".
			if (!errors.Any()) {
				errors.Add(error.ToString());
			}

			// Throws for every non-zero code; this variant has no warnings.
			throw new ConversationException(errors.ToString("\r\n"));
		}

		/// <summary>
		/// The only effect is the exception: initialization, index lookup and parameter read each
		/// throw on failure, and a and f are discarded.
		/// </summary>
		public static void ValidateEllipsoid(string code) {
			Ellipse.ThrowOnError(Ellipse.Initialize_Ellipsoids());
			int index;
			Ellipse.ThrowOnError(Ellipse.Ellipsoid_Index(code, out index));
			double a,f;
			Ellipse.ThrowOnError(Ellipse.Ellipsoid_Parameters(index, out a, out f));
		}

		#endregion

	};

	/// <summary>
	/// Transverse Mercator projection with caller-supplied ellipsoid and projection parameters.
	/// </summary>
	public static class TranMerc {
		#region ImportedFunctions

		[Flags]
		public enum Error {
			TRANMERC_NO_ERROR = 0x0000,
			TRANMERC_LAT_ERROR = 0x0001,
			TRANMERC_LON_ERROR = 0x0002,
			TRANMERC_EASTING_ERROR = 0x0004,
			TRANMERC_NORTHING_ERROR = 0x0008,
			TRANMERC_ORIGIN_LAT_ERROR = 0x0010,
			TRANMERC_CENT_MER_ERROR = 0x0020,
			TRANMERC_A_ERROR = 0x0040,
			TRANMERC_INV_F_ERROR = 0x0080,
			TRANMERC_SCALE_FACTOR_ERROR = 0x0100,
			TRANMERC_LON_WARNING = 0x0200
		};

		/// <summary>
		/// Returns only an error code and takes no handle, so the conversion calls below carry no
		/// link to these values besides native state.
		/// </summary>
		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Set_Transverse_Mercator_Parameters(
			double a, double f, double Origin_Latitude, double Central_Meridian,
			double False_Easting, double False_Northing, double Scale_Factor);

		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Convert_Geodetic_To_Transverse_Mercator(
			double latitude, double longitude, out double easting, out double northing);

		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Convert_Transverse_Mercator_To_Geodetic(
			double easting, double northing, out double latitude, out double longitude);

		#endregion

		#region ExportedFunctions

		/// <summary>
		/// Returns null for success, the warning text when only TRANMERC_LON_WARNING is set, and
		/// throws otherwise. Example: 0x0200 returns the warning; 0x0201 throws with the latitude
		/// message and drops the warning. Unknown bits are ignored here, unlike the other variants.
		/// </summary>
		public static string ThrowOnError(this Error error) {
			string warning = null;

			if (error == Error.TRANMERC_NO_ERROR) {
				return null;
			}

			List<string> errors = new List<string>();

			if ((error & Error.TRANMERC_LAT_ERROR) == Error.TRANMERC_LAT_ERROR) {
				errors.Add(Resources.LAT_ERROR);
			}

			if ((error & Error.TRANMERC_LON_ERROR) == Error.TRANMERC_LON_ERROR) {
				errors.Add(Resources.TRANMERC_LON_ERROR);
			}

			if ((error & Error.TRANMERC_EASTING_ERROR) == Error.TRANMERC_EASTING_ERROR) {
				errors.Add(Resources.TRANMERC_EASTING_ERROR);
			}

			if ((error & Error.TRANMERC_NORTHING_ERROR) == Error.TRANMERC_NORTHING_ERROR) {
				errors.Add(Resources.TRANMERC_NORTHING_ERROR);
			}

			if ((error & Error.TRANMERC_ORIGIN_LAT_ERROR) == Error.TRANMERC_ORIGIN_LAT_ERROR) {
				errors.Add(Resources.TRANMERC_ORIGIN_LAT_ERROR);
			}

			if ((error & Error.TRANMERC_CENT_MER_ERROR) == Error.TRANMERC_CENT_MER_ERROR) {
				errors.Add(Resources.TRANMERC_CENT_MER_ERROR);
			}

			if ((error & Error.TRANMERC_A_ERROR) == Error.TRANMERC_A_ERROR) {
				errors.Add(Resources.A_ERROR);
			}

			if ((error & Error.TRANMERC_INV_F_ERROR) == Error.TRANMERC_INV_F_ERROR) {
				errors.Add(Resources.INV_F_ERROR);
			}

			if ((error & Error.TRANMERC_SCALE_FACTOR_ERROR) == Error.TRANMERC_SCALE_FACTOR_ERROR) {
				errors.Add(Resources.TRANMERC_SCALE_FACTOR_ERROR);
			}

			// Recorded but not thrown; it only reaches the caller when no error bit is set.
			if ((error & Error.TRANMERC_LON_WARNING) == Error.TRANMERC_LON_WARNING) {
				warning = Resources.TRANMERC_LON_WARNING;
			}

			if (errors.Any()) {
				throw new ConversationException(errors.ToString("\r\n"));
			}

			return warning;
		}

		#endregion
	};

	/// <summary>
	/// UTM conversion; zone and hemisphere travel alongside easting and northing.
	/// </summary>
	public static class UTM {
		#region ImportedFunctions

		[Flags]
		public enum Error {
			UTM_NO_ERROR = 0x0000,
			UTM_LAT_ERROR = 0x0001,
			UTM_LON_ERROR = 0x0002,
			UTM_EASTING_ERROR = 0x0004,
			UTM_NORTHING_ERROR = 0x0008,
			UTM_ZONE_ERROR = 0x0010,
			UTM_HEMISPHERE_ERROR = 0x0020,
			UTM_ZONE_OVERRIDE_ERROR = 0x0040,
			UTM_A_ERROR = 0x0080,
			UTM_INV_F_ERROR = 0x0100
		};

		/// <summary>
		/// With CharSet.Ansi the hemisphere char is marshalled as a single ANSI byte in both
		/// directions.
		/// </summary>
		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Convert_Geodetic_To_UTM (
			 double latitude, double longitude, out int zone, out char hemisphere, out double easting, out double northing);

		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Convert_UTM_To_Geodetic (
			int zone, char hemisphere, double easting, double northing, out double latitude, out double longitude);

		#endregion

		#region ExportedFunctions

		/// <summary>
		/// Every non-zero code throws; this enum has no warning bit.
		/// </summary>
		public static void ThrowOnError(this Error error) {
			if (error == Error.UTM_NO_ERROR) {
				return;
			}

			List<string> errors = new List<string>();

			if ((error & Error.UTM_LAT_ERROR) == Error.UTM_LAT_ERROR) {
				errors.Add(Resources.UTM_LAT_ERROR);
			}

			if ((error & Error.UTM_LON_ERROR) == Error.UTM_LON_ERROR) {
				errors.Add(Resources.LON_ERROR);
			}

			if ((error & Error.UTM_EASTING_ERROR) == Error.UTM_EASTING_ERROR) {
				errors.Add(Resources.UTM_EASTING_ERROR);
			}

			if ((error & Error.UTM_NORTHING_ERROR) == Error.UTM_NORTHING_ERROR) {
				errors.Add(Resources.UTM_NORTHING_ERROR);
			}

			if ((error & Error.UTM_ZONE_ERROR) == Error.UTM_ZONE_ERROR) {
				errors.Add(Resources.ZONE_ERROR);
			}

			if ((error & Error.UTM_HEMISPHERE_ERROR) == Error.UTM_HEMISPHERE_ERROR) {
				errors.Add(Resources.HEMISPHERE_ERROR);
			}

			if ((error & Error.UTM_ZONE_OVERRIDE_ERROR) == Error.UTM_ZONE_OVERRIDE_ERROR) {
				errors.Add(Resources.UTM_ZONE_OVERRIDE_ERROR);
			}

			if ((error & Error.UTM_A_ERROR) == Error.UTM_A_ERROR) {
				errors.Add(Resources.A_ERROR);
			}

			if ((error & Error.UTM_INV_F_ERROR) == Error.UTM_INV_F_ERROR) {
				errors.Add(Resources.INV_F_ERROR);
			}

			if (!errors.Any()) {
				errors.Add(error.ToString());
			}

			throw new ConversationException(errors.ToString("\r\n"));
		}

		#endregion
	};

	/// <summary>
	/// MGRS grid reference conversion.
	/// </summary>
	public static class MGRS {
		#region ImportedFunctions
		[Flags]
		public enum Error {
			MGRS_NO_ERROR = 0x0000,
			MGRS_LAT_ERROR = 0x0001,
			MGRS_LON_ERROR = 0x0002,
			MGRS_STRING_ERROR = 0x0004,
			MGRS_PRECISION_ERROR = 0x0008,
			MGRS_A_ERROR = 0x0010,
			MGRS_INV_F_ERROR = 0x0020,
			MGRS_EASTING_ERROR = 0x0040,
			MGRS_NORTHING_ERROR = 0x0080,
			MGRS_ZONE_ERROR = 0x0100,
			MGRS_HEMISPHERE_ERROR = 0x0200,
			MGRS_LAT_WARNING = 0x0400
		};

		/// <summary>
		/// The caller allocates mgrs; [Out] copies the characters the native side writes back into
		/// that array, so it must be large enough for the chosen precision.
		/// </summary>
		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Convert_Geodetic_To_MGRS (
			double latitude, double longitude, int precision, [Out] char[] mgrs);

		/// <summary>
		/// The reference string is sent as a null-terminated ANSI string.
		/// </summary>
		[DllImport("dtcc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		public static extern Error Convert_MGRS_To_Geodetic (
			[MarshalAs(UnmanagedType.LPStr)] string mgrs, out double latitude, out double longitude);

		#endregion

		#region ExportedFunctions

		/// <summary>
		/// MGRS_LAT_WARNING has no check below, so a code carrying only that bit reaches the
		/// fallback and throws with the enum name.
		/// </summary>
		public static void ThrowOnError(this Error error) {
			if (error == Error.MGRS_NO_ERROR) {
				return;
			}

			List<string> errors = new List<string>();

			if ((error & Error.MGRS_LAT_ERROR) == Error.MGRS_LAT_ERROR) {
				errors.Add(Resources.LAT_ERROR);
			}

			if ((error & Error.MGRS_LON_ERROR) == Error.MGRS_LON_ERROR) {
				errors.Add(Resources.LON_ERROR);
			}

			if ((error & Error.MGRS_STRING_ERROR) == Error.MGRS_STRING_ERROR) {
				errors.Add(Resources.MGRS_STRING_ERROR);
			}

			if ((error & Error.MGRS_PRECISION_ERROR) == Error.MGRS_PRECISION_ERROR) {
				errors.Add(Resources.MGRS_PRECISION_ERROR);
			}

			if ((error & Error.MGRS_A_ERROR) == Error.MGRS_A_ERROR) {
				errors.Add(Resources.A_ERROR);
			}

			if ((error & Error.MGRS_INV_F_ERROR) == Error.MGRS_INV_F_ERROR) {
				errors.Add(Resources.INV_F_ERROR);
			}

			if ((error & Error.MGRS_EASTING_ERROR) == Error.MGRS_EASTING_ERROR) {
				errors.Add(Resources.MGRS_EASTING_ERROR);
			}

			if ((error & Error.MGRS_NORTHING_ERROR) == Error.MGRS_NORTHING_ERROR) {
				errors.Add(Resources.MGRS_NORTHING_ERROR);
			}

			if ((error & Error.MGRS_ZONE_ERROR) == Error.MGRS_ZONE_ERROR) {
				errors.Add(Resources.ZONE_ERROR);
			}

			if ((error & Error.MGRS_HEMISPHERE_ERROR) == Error.MGRS_HEMISPHERE_ERROR) {
				errors.Add(Resources.HEMISPHERE_ERROR);
			}

			if (!errors.Any()) {
				errors.Add(error.ToString());
			}

			throw new ConversationException(errors.ToString("\r\n"));
		}

		#endregion
	};

}
