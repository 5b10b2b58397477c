/*
 * Derives a two-letter region code from the country name of TAPI's current location and caches it
 * in _default. An empty result is not cached, so GetCountry computes it again next time. If the
 * location has no country name, or no culture's display name contains it, the result is "AT".
 * Otherwise the first culture, in GetCultures order, whose DisplayName contains the name is turned
 * into a RegionInfo through its LCID.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JulMar.Atapi;

namespace Velrinex.Client.Windows.TelephonyIntegration;

internal class DefaultCountry
{
	private string _default;
	private readonly TapiManager _tapi;

	public DefaultCountry(TapiManager tapi)
	{
		_tapi = tapi;
		_default = string.Empty;
	}

	public string GetCountry()
	{
		if (!string.IsNullOrWhiteSpace(_default))
		{
			return _default;
		}

		_default = Get();
		return _default;
	}

	private string Get()
	{
		if (IsCountryMissingInTapi())
		{
			return "AT";
		}

		var cultures = GetCulturesByTapiCountry();
		if (cultures.Any())
		{
			return GetMatchingCulture(cultures);
		}

		return "AT";
	}

	private bool IsCountryMissingInTapi()
	{
		return string.IsNullOrWhiteSpace(_tapi.LocationInformation.CurrentLocation.Country.Name);
	}

	private IEnumerable<CultureInfo> GetCulturesByTapiCountry()
	{
		return CultureInfo.GetCultures(CultureTypes.AllCultures).Where(c =>
			c.DisplayName.Contains(_tapi.LocationInformation.CurrentLocation.Country.Name));
	}

	private string GetMatchingCulture(IEnumerable<CultureInfo> cultures)
	{
		string retVal = string.Empty;
		foreach (var culture in cultures)
		{
			retVal = GetTwoLetterRegionName(culture);
			// Only the first matching culture is used.
			break;
		}

		return retVal;
	}

	private string GetTwoLetterRegionName(CultureInfo? info)
	{
		var currentRegion = new RegionInfo(info.LCID);
		return currentRegion.TwoLetterISORegionName;
	}
}
