/*
 * Lists the countries Windows knows through the native geo enumeration. GetGeoLocations has the
 * system call back once for each nation ID, collects the IDs, then queries eleven properties of
 * each to fill GeoLocation records. GetCountryNames reuses that list to produce sorted friendly
 * names in the requested casing. Both methods rebuild the shared lists on every call and return
 * those same list objects, so a later call changes what an earlier caller holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace PrineVio
{
    public class GeoLocationHelper
    {
        /// <summary>
        /// The delegate is kept in a field so it stays referenced and is not collected while native
        /// code calls it during enumeration.
        /// </summary>
        private readonly SysGeoLocation.EnumGeoInfoProc _callback;
        private readonly List<string> _countryNames;
        private readonly List<Int32> _geoIds;
        private readonly List<GeoLocation> _geoLocations;
        /// <summary>
        /// The culture is captured once, at construction; later culture changes do not affect the
        /// names returned.
        /// </summary>
        private readonly int _lcid;


        public GeoLocationHelper()
        {
            _geoLocations = new List<GeoLocation>();
            _countryNames = new List<string>();
            _geoIds = new List<Int32>();
            _callback = EnumGeoInfoCallback;
            _lcid = CultureInfo.CurrentCulture.LCID;
        }


        public IEnumerable<GeoLocation> GetGeoLocations()
        {
            if (_geoLocations.Count != 0)
                _geoLocations.Clear();

            // The callback appends to this list, so it must be empty before enumeration starts.
            _geoIds.Clear();

            SysGeoLocation.EnumSystemGeoID(
                16 /*nation geo class*/,
                0, /*ignored parameter*/
                _callback
                );

            // Each property is a separate native call. Lcid is queried with language 0, while the
            // rest use the captured culture.
            foreach (var geoId in _geoIds)
                _geoLocations.Add(new GeoLocation
                {
                    Nation = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_NATION, _lcid),
                    Latitude = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_LATITUDE, _lcid),
                    Longitude = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_LONGITUDE, _lcid),
                    ISO2 = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_ISO2, _lcid),
                    ISO3 = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_ISO3, _lcid),
                    Rfc1766 = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_RFC1766, _lcid),
                    Lcid = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_LCID, 0),
                    FriendlyName = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_FRIENDLYNAME, _lcid),
                    OfficialName = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_OFFICIALNAME, _lcid),
                    TimeZones = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_TIMEZONES, _lcid),
                    OfficialLanguages = GetGeoInfo(geoId, SysGeoLocation.SYSGEOTYPE.GEO_OFFICIALLANGUAGES, _lcid)
                });

            return _geoLocations;
        }


        public IEnumerable<string> GetCountryNames(CharacterCasing characterCasing)
        {
            if (_geoLocations.Count != 0)
                _geoLocations.Clear();
            _countryNames.Clear();
            GetGeoLocations();
            foreach (var geoLocation in _geoLocations)
            {
                switch (characterCasing)
                {
                    
                    case CharacterCasing.Upper:
                        _countryNames.Add((geoLocation.FriendlyName.ToUpperInvariant()));
                        break;
                    case CharacterCasing.Lower:
                        _countryNames.Add((geoLocation.FriendlyName.ToLowerInvariant()));
                        break;
                    default:
                        _countryNames.Add(geoLocation.FriendlyName);
                        break;
                }
                
            }

            // Sorting happens after casing is applied and uses the default string comparer, which
            // is culture-sensitive.
            _countryNames.Sort();

            return _countryNames;
        }


        
        private static string GetGeoInfo(int location, SysGeoLocation.SYSGEOTYPE geoType, int langId)
        {
            var sb = new StringBuilder();

            // A call with a zero-length buffer returns the required size in characters. Zero or
            // less means the property is unavailable, and the empty builder's string is returned.
            var capacity = SysGeoLocation.GetGeoInfo(location, geoType, sb, 0, langId);
            if (capacity <= 0)
                return sb.ToString();

            sb.Capacity = capacity;
            SysGeoLocation.GetGeoInfo(location, geoType, sb, capacity, langId);

            return sb.ToString();
        }


        private bool EnumGeoInfoCallback(Int32 geoId)
        {
            // Returning false ends the enumeration, so an ID of 0 stops the walk.
            if (geoId == 0)
                return false;

            _geoIds.Add(geoId);

            return true;
        }
    }
}
