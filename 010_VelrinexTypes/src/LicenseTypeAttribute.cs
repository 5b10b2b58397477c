/*
 * Attribute placed on a license-type constant to hold its code, flags and level; it also serves as
 * that type's ILicenseTypeModel record. The constructor fills everything except Name and Guid,
 * which LicenseTypes later sets from the decorated field.
 */
using System;

namespace Velrinex.Types
{
    public class LicenseTypeAttribute : Attribute, ILicenseTypeModel
    {
        #region ILicenseTypeModel

        public string Name { get; set; }
        public string Code { get; set; }
        public string Guid { get; set; }
        public bool Administrator { get; set; }
        public bool DatabaseCreator { get; set; }
        public bool Active { get; set; }

        #endregion ILicenseTypeModel

        public bool LicenseCountRelevant { get; set; }
        public int Level { get; set; }


        /// <summary>
        /// Name and Guid stay null until they are assigned.
        /// </summary>
        public LicenseTypeAttribute(string code, bool administrator, bool databaseCreator, bool active, bool licenseCountRelevant, int level)
        {
            Code = code;
            Administrator = administrator;
            DatabaseCreator = databaseCreator;
            Active = active;
            LicenseCountRelevant = licenseCountRelevant;
            Level = level;
        }
    }
}
