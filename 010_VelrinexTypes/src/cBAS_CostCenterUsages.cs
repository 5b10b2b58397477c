/*
 * Builds a static list of three cost center usage entries, one for each GUID constant, and exposes
 * it through Items; no lookup by GUID is provided.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cBAS_CostCenterUsages
    {

        private static readonly List<cBAS_CostCenterUsage> Virtual;
        public const string CostCenter = "06ae0548-9705-4ace-af27-b3777ad847a0";
        public const string AdministrationUnit = "b14c3835-c409-4921-8972-f8f883b3714c";
        public const string ProfitCenter = "529067a0-6609-4142-8a83-668ed629dfd4";

        static cBAS_CostCenterUsages()
        {
            // The entries go in as CostCenter, AdministrationUnit, ProfitCenter, so index 0 is
            // CostCenter; each has an empty Name, so only GUID tells them apart.
            Virtual = new List<cBAS_CostCenterUsage>();
            Virtual.Add(new cBAS_CostCenterUsage("06ae0548-9705-4ace-af27-b3777ad847a0", ""));
            Virtual.Add(new cBAS_CostCenterUsage("b14c3835-c409-4921-8972-f8f883b3714c", ""));
            Virtual.Add(new cBAS_CostCenterUsage("529067a0-6609-4142-8a83-668ed629dfd4", ""));
        }

        /// <summary>
        /// Callers receive the shared list itself, not a copy.
        /// </summary>
        public static List<cBAS_CostCenterUsage> Items
        {
            get
            {
                return Virtual;
            }
        }

    }
}
