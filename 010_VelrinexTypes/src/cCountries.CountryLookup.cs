/*
 * Answers lookups against two static country lists that every caller shares. GetCountry returns
 * the first entry whose ISO code matches exactly (case-sensitive), or null. IsEU checks membership
 * by GUID. Both scan linearly and need the lists assigned before any call.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract partial class cCountries
    {
        private static List<cCountry> _CountryList;
        private static List<cCountry> _EUCountryList;
        public static List<cCountry> Items { get { return _CountryList; } }

        public static cCountry GetCountry(string isoCode)
        {
            foreach (var c in _CountryList)
            {
                if (c.ISOCode == isoCode)
                    return c;
            }
            return null;
        }



        /// <summary>
        /// Returns  True if to given country exists in EU-country-List
        /// </summary>
        /// <param name="GUID">country GUID, compared ignoring case</param>
        [Obsolete("Use Countries.IsEuCountry instead.")]
        public static bool IsEU(string GUID)
        {
            // Lower-casing both sides makes the GUID match case-insensitive; a null GUID throws
            // here.
            GUID = GUID.ToLower();
            foreach (var c in _EUCountryList)
                if (c.GUID.ToLower() == GUID)
                    return true;
            return false;
        }
    }
}
