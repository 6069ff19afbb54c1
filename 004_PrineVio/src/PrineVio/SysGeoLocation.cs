/*
 * P/Invoke declarations for enumerating system geographical ids and reading their properties, plus
 * a plain class that holds one location's values as strings.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PrineVio
{
    /// <summary>The Windows geographical location API that GeoLocationHelper calls.</summary>
    public static class SysGeoLocation
    {
        /// <summary>
        /// The callback receives each id in turn and returns true to keep the enumeration going.
        /// </summary>
        public delegate bool EnumGeoInfoProc(Int32 geoId);

        public enum SYSGEOTYPE
        {
            /// <summary>
            /// The values are the Win32 SYSGEOTYPE numbers, so they are passed to GetGeoInfo
            /// unchanged.
            /// </summary>
            GEO_NATION = 1, GEO_LATITUDE = 2, GEO_LONGITUDE = 3, GEO_ISO2 = 4, GEO_ISO3 = 5, GEO_RFC1766 = 6,
            GEO_LCID = 7, GEO_FRIENDLYNAME = 8, GEO_OFFICIALNAME = 9, GEO_TIMEZONES = 10, GEO_OFFICIALLANGUAGES = 11
        }

        [DllImport("kernel32.dll")]
        public static extern bool EnumSystemGeoID(int geoClass, int parentGeoId, EnumGeoInfoProc callback);

        /// <summary>
        /// With CharSet.Unicode the wide entry point is used. data receives the text, length counts
        /// characters, and the return value is the number written, 0 on failure.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetGeoInfo(int location, SYSGEOTYPE geoType, StringBuilder data, int length, int langId);
    }

    /// <summary>One country as GeoLocationHelper lists it.</summary>
    public class GeoLocation
    {
        public string Nation { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string ISO2 { get; set; }
        public string ISO3 { get; set; }
        public string Rfc1766 { get; set; }
        public string Lcid { get; set; }
        public string FriendlyName { get; set; }
        public string OfficialName { get; set; }
        public string TimeZones { get; set; }
        public string OfficialLanguages { get; set; }
    }
}
