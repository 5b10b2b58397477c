/*
 * Builds a static list of account usage entries, one for each GUID constant, and exposes it
 * through Items; there is no lookup by GUID here.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cBAS_AccountUsages
    {

        private static readonly List<cBAS_AccountUsage> Virtual;
        public const string PrimaryCostElement = "ad4bdf89-a3ce-4045-a8fa-a4e04584a498";
        public const string SecondaryCostElement = "d4101c1d-f09c-4fd4-9882-30ceae41526b";

        static cBAS_AccountUsages()
        {
            Virtual = new List<cBAS_AccountUsage>();
            // The literals match the constants and are already lowercase, so the constructor's
            // ToLower leaves them unchanged.
            Virtual.Add(new cBAS_AccountUsage("ad4bdf89-a3ce-4045-a8fa-a4e04584a498", ""));
            Virtual.Add(new cBAS_AccountUsage("d4101c1d-f09c-4fd4-9882-30ceae41526b", ""));
        }

        /// <summary>
        /// Readonly only stops the field from being reassigned, and callers receive the shared
        /// list, whose contents they can still change.
        /// </summary>
        public static List<cBAS_AccountUsage> Items
        {
            get
            {
                return Virtual;
            }
        }

    }
}
