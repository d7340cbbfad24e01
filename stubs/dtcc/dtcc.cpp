// Stand-in for dtcc.dll, the native geodesy engine that
// alleNor.GeoConv/GeoTrans/GeoTrans_Classes.cs imports, which can't be had here.
// It exports exactly the functions the project calls (extern "C", cdecl), takes and returns
// angles in radians and returns the Error flags declared in GeoTrans_Classes.cs. The projection
// math is GeographicLib's (Debian package libgeographiclib-dev).
#include <GeographicLib/MGRS.hpp>
#include <GeographicLib/TransverseMercator.hpp>
#include <GeographicLib/UTMUPS.hpp>
#include <cctype>
#include <cmath>
#include <cstdlib>
#include <cstring>
#include <string>

using namespace GeographicLib;

namespace {
const double PI = 3.14159265358979323846;
const double DEG = 180 / PI;

bool LatitudeOk(double lat) { return lat >= -PI / 2 && lat <= PI / 2; }
bool LongitudeOk(double lon) { return lon >= -PI && lon <= 2 * PI; }

// Ellipse: code, semi-major axis, flattening
struct Ellipsoid { const char* code; double a, f; };
const Ellipsoid ELLIPSOIDS[] = {
    {"WE", 6378137.0, 1 / 298.257223563},  // WGS 84
    {"BR", 6377397.155, 1 / 299.1528128},  // Bessel 1841
    {"IN", 6378388.0, 1 / 297.0},          // International 1924
};
const int ELLIPSOID_COUNT = sizeof(ELLIPSOIDS) / sizeof(ELLIPSOIDS[0]);
bool ellipsoidsInitialized = false;

// TranMerc parameters, kept between calls like the original engine's global state
struct TranMercParameters { double a, f, originLat, centralMeridian, falseEasting, falseNorthing, scale; };
TranMercParameters tranMerc = {6378137.0, 1 / 298.257223563, 0, 0, 500000, 0, 0.9996};

double NormalizeLongitude(double lon) {
    lon = std::fmod(lon + PI, 2 * PI);
    return (lon < 0 ? lon + 2 * PI : lon) - PI;
}
}

extern "C" {

// ---- Ellipse ----
int Initialize_Ellipsoids() {
    ellipsoidsInitialized = true;
    return 0;
}

int Ellipsoid_Index(const char* code, int* index) {
    if (!ellipsoidsInitialized) return 0x0008;  // ELLIPSE_NOT_INITIALIZED_ERROR
    for (int i = 0; i < ELLIPSOID_COUNT; i++)
        if (code && strcasecmp(code, ELLIPSOIDS[i].code) == 0) {
            *index = i + 1;
            return 0;
        }
    return 0x0020;  // ELLIPSE_INVALID_CODE_ERROR
}

int Ellipsoid_Parameters(int index, double* a, double* f) {
    if (!ellipsoidsInitialized) return 0x0008;
    if (index < 1 || index > ELLIPSOID_COUNT) return 0x0010;  // ELLIPSE_INVALID_INDEX_ERROR
    *a = ELLIPSOIDS[index - 1].a;
    *f = ELLIPSOIDS[index - 1].f;
    return 0;
}

// ---- TranMerc ----
int Set_Transverse_Mercator_Parameters(double a, double f, double originLat, double centralMeridian,
                                       double falseEasting, double falseNorthing, double scale) {
    int error = 0;
    if (!(a > 0)) error |= 0x0040;                             // TRANMERC_A_ERROR
    if (!(f > 0) || 1 / f < 250 || 1 / f > 350) error |= 0x0080;  // TRANMERC_INV_F_ERROR
    if (!LatitudeOk(originLat)) error |= 0x0010;                // TRANMERC_ORIGIN_LAT_ERROR
    if (!LongitudeOk(centralMeridian)) error |= 0x0020;         // TRANMERC_CENT_MER_ERROR
    if (!(scale >= 0.3 && scale <= 3.0)) error |= 0x0100;       // TRANMERC_SCALE_FACTOR_ERROR
    if (!error) tranMerc = {a, f, originLat, centralMeridian, falseEasting, falseNorthing, scale};
    return error;
}

int Convert_Geodetic_To_Transverse_Mercator(double lat, double lon, double* easting, double* northing) {
    int error = 0;
    if (!LatitudeOk(lat)) error |= 0x0001;   // TRANMERC_LAT_ERROR
    if (!LongitudeOk(lon)) error |= 0x0002;  // TRANMERC_LON_ERROR
    if (error) return error;
    double dlon = NormalizeLongitude(lon - tranMerc.centralMeridian);
    if (std::fabs(dlon) > PI / 2) return 0x0002;
    TransverseMercator projection(tranMerc.a, tranMerc.f, tranMerc.scale);
    double x, y, x0, y0;
    projection.Forward(0, lat * DEG, dlon * DEG, x, y);
    projection.Forward(0, tranMerc.originLat * DEG, 0, x0, y0);
    *easting = tranMerc.falseEasting + x;
    *northing = tranMerc.falseNorthing + y - y0;
    return std::fabs(dlon) > 9 / DEG ? 0x0200 : 0;  // TRANMERC_LON_WARNING
}

int Convert_Transverse_Mercator_To_Geodetic(double easting, double northing, double* lat, double* lon) {
    TransverseMercator projection(tranMerc.a, tranMerc.f, tranMerc.scale);
    double x0, y0, latDeg, lonDeg;
    projection.Forward(0, tranMerc.originLat * DEG, 0, x0, y0);
    double x = easting - tranMerc.falseEasting, y = northing - tranMerc.falseNorthing + y0;
    int error = 0;
    if (!(std::fabs(x) <= 4.0e6)) error |= 0x0004;           // TRANMERC_EASTING_ERROR
    if (!(std::fabs(y) <= tranMerc.a * PI / 2)) error |= 0x0008;   // TRANMERC_NORTHING_ERROR
    if (error) return error;
    projection.Reverse(0, x, y, latDeg, lonDeg);
    *lat = latDeg / DEG;
    *lon = NormalizeLongitude(lonDeg / DEG + tranMerc.centralMeridian);
    return 0;
}

// ---- UTM ----
int Convert_Geodetic_To_UTM(double lat, double lon, int* zone, char* hemisphere, double* easting, double* northing) {
    int error = 0;
    if (!(lat >= -80 / DEG && lat <= 84 / DEG)) error |= 0x0001;  // UTM_LAT_ERROR
    if (!LongitudeOk(lon)) error |= 0x0002;                      // UTM_LON_ERROR
    if (error) return error;
    bool north;
    UTMUPS::Forward(lat * DEG, NormalizeLongitude(lon) * DEG, *zone, north, *easting, *northing);
    *hemisphere = north ? 'N' : 'S';
    return 0;
}

int Convert_UTM_To_Geodetic(int zone, char hemisphere, double easting, double northing, double* lat, double* lon) {
    int error = 0;
    if (zone < 1 || zone > 60) error |= 0x0010;                 // UTM_ZONE_ERROR
    if (hemisphere != 'N' && hemisphere != 'S') error |= 0x0020;  // UTM_HEMISPHERE_ERROR
    if (!(easting >= 100000 && easting <= 900000)) error |= 0x0004;    // UTM_EASTING_ERROR
    if (!(northing >= 0 && northing <= 10000000)) error |= 0x0008;     // UTM_NORTHING_ERROR
    if (error) return error;
    try {
        double latDeg, lonDeg;
        UTMUPS::Reverse(zone, hemisphere == 'N', easting, northing, latDeg, lonDeg);
        *lat = latDeg / DEG;
        *lon = lonDeg / DEG;
    } catch (const GeographicErr&) {
        return 0x0008;
    }
    return 0;
}

// ---- MGRS ----
int Convert_Geodetic_To_MGRS(double lat, double lon, int precision, char* mgrs) {
    int error = 0;
    if (!LatitudeOk(lat)) error |= 0x0001;          // MGRS_LAT_ERROR
    if (!LongitudeOk(lon)) error |= 0x0002;         // MGRS_LON_ERROR
    if (precision < 0 || precision > 5) error |= 0x0008;  // MGRS_PRECISION_ERROR
    if (error) return error;
    int zone;
    bool north;
    double x, y;
    std::string text;
    UTMUPS::Forward(lat * DEG, NormalizeLongitude(lon) * DEG, zone, north, x, y);
    MGRS::Forward(zone, north, x, y, lat * DEG, precision, text);
    strcpy(mgrs, text.c_str());
    return 0;
}

int Convert_MGRS_To_Geodetic(const char* mgrs, double* lat, double* lon) {
    if (std::isdigit((unsigned char)mgrs[0])) {
        int zone = std::atoi(mgrs);
        if (zone < 1 || zone > 60) return 0x0100;  // MGRS_ZONE_ERROR
    }
    try {
        int zone, precision;
        bool north;
        double x, y, latDeg, lonDeg;
        MGRS::Reverse(mgrs, zone, north, x, y, precision);
        UTMUPS::Reverse(zone, north, x, y, latDeg, lonDeg);
        *lat = latDeg / DEG;
        *lon = lonDeg / DEG;
    } catch (const GeographicErr&) {
        return 0x0004;  // MGRS_STRING_ERROR
    }
    return 0;
}
}
