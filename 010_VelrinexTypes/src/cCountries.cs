/*
 * Declares static storage for two cCountry lists, both null until assigned, and one static
 * cCountries reference.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract partial class cCountries
    {

        #region VARIABLES

        private static List<cCountry> _countries = null;
        private static List<cCountry> _countriesAlternate = null;
        private static cCountries _instance;

        #endregion

    }
}
