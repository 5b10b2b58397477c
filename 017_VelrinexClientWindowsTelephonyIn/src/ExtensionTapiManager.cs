/*
 * Turns the TAPI current location's country name into a two-letter ISO region code for phone
 * number parsing. It finds the first culture from CultureInfo.GetCultures whose DisplayName
 * contains that name and returns its RegionInfo's TwoLetterISORegionName. It returns the constant
 * "AT" when the location or its country name is missing, when no culture matches, or when any step
 * throws; a thrown exception is logged first.
 */
using JulMar.Atapi;
using Velrinex.Client.Common.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Velrinex.Client.Windows.TelephonyIntegration
{
    internal static class ExtensionTapiManager
    {
        private const string DefaultCountry = "AT";

        public static string GetDefaultCountry(this TapiManager tapi)
        {
            try
            {
                if (IsMissingCurrentCountry(tapi))
                    return DefaultCountry;

                return GetCountryFromSupportedCultures(tapi);
            }
            catch (Exception e)
            {
                Log.Error(typeof(ExtensionTapiManager), "Fehler", e, nameof(GetDefaultCountry));
                return DefaultCountry;
            }
        }

        private static bool IsMissingCurrentCountry(TapiManager tapi)
        {
            // A null CurrentLocation makes this expression null, so the country counts as missing
            // and the default is used.
            return String.IsNullOrEmpty(tapi.LocationInformation.CurrentLocation?.Country.Name);
        }

        private static string GetCountryFromSupportedCultures(TapiManager tapi)
        {
            var country = GetCountryFromSupportedCultures(GetSupportedCultures(tapi));
            if (!String.IsNullOrWhiteSpace(country))
                return country;

            return DefaultCountry;
        }

        private static IEnumerable<CultureInfo> GetSupportedCultures(TapiManager tapi)
        {
            return CultureInfo
                .GetCultures(CultureTypes.AllCultures)
                .Where(c => c.DisplayName.Contains(tapi.LocationInformation.CurrentLocation.Country.Name));
        }

        private static string GetCountryFromSupportedCultures(IEnumerable<CultureInfo> supportedCultures)
        {
            foreach (var culture in supportedCultures)
            {
                // The loop returns on its first pass, so only the first matching culture counts.
                // If RegionInfo throws for that culture name, the exception reaches
                // GetDefaultCountry's catch, which returns the default.
                return new RegionInfo(culture.Name).TwoLetterISORegionName;
            }

            return String.Empty;
        }
    }
}
