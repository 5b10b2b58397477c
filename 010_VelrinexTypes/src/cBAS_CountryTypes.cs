/*
 * Builds a static list of three country type entries, one for each GUID constant, and exposes it
 * through Items; no lookup by GUID is provided.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cBAS_CountryTypes
    {

        private static List<cBAS_CountryType> Virtual;
        public const string Inland = "586273eb-059f-4149-af5b-3d185113575a";
        public const string EU = "fd3a0bf9-5729-48cc-92cc-682024859854";
        public const string ThirdCountry = "6a45a3c3-6837-4878-a2f4-80e142dc4b7f";

        static cBAS_CountryTypes()
        {
            // The entries go in as Inland, EU, ThirdCountry, so index 1 is EU; each Name is empty.
            Virtual = new List<cBAS_CountryType>();
            Virtual.Add(new cBAS_CountryType("586273eb-059f-4149-af5b-3d185113575a", ""));
            Virtual.Add(new cBAS_CountryType("fd3a0bf9-5729-48cc-92cc-682024859854", ""));
            Virtual.Add(new cBAS_CountryType("6a45a3c3-6837-4878-a2f4-80e142dc4b7f", ""));
        }

        /// <summary>
        /// Callers receive the shared list, so any changes they make to it are seen everywhere.
        /// </summary>
        public static List<cBAS_CountryType> Items
        {
            get
            {
                return Virtual;
            }
        }

    }

}
