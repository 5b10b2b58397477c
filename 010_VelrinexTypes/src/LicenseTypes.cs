/*
 * Lists the known license types by reflection over this class's own public fields. Each constant
 * GUID string carries a LicenseTypeAttribute, and enumeration returns those attributes with Name
 * set to the field name and Guid set to the constant's value, so adding a license type means
 * adding one decorated constant. A single shared instance is reached through Instance().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Velrinex.Types
{
    public class LicenseTypes: IEnumerable<ILicenseTypeModel>
    {
        static LicenseTypes _instance;

        #region Globaly used guids for roles
        [LicenseType("ADM", true, true, true, true, 9)]
        public const string AdministrativeUser = "1B746ECE-5E71-4CEE-A13F-AED02BF21CF1";
        [LicenseType("PRO", false, false, true, true, 5)]
        public const string ProfessionalUser = "4039504B-7218-4F11-A8CF-4170B04FC599";
        [LicenseType("CRM", false, false, true, true, 3)]
        public const string CustomerRelations = "AC3E6EC2-9C45-4F2D-BF6D-F436FD84175C";
        [LicenseType("REC", false, false, true, true, 1)]
        public const string RecordingUser = "E9FCDA82-B43A-4F27-BCD0-BBFD998CC808";
        [LicenseType("DAT", false, false, true, true, 0)]
        public const string DataTransmissions = "F0AF74E5-6E22-4BFA-873D-D6708E5A5188";
        [LicenseType("API", false, false, true, false, 0)]
        public const string ApplicationInterfaces = "89BE2EA9-7E21-4E67-8E7A-C0CB5824EFA3";
        [LicenseType("ECP", false, false, true, true, 6)]
        public const string EnhancedControllingPackages = "89A4EB6B-81F5-4A50-BCA4-3E5D41AF89CD";
        [LicenseType("FIM", false, false, true, true, 6)]
        public const string FinancialManagement = "12DF7488-46F1-4189-96AB-E80F12066BCC";
        [LicenseType("SYS", false, false, true, false, 9)]
        public const string SystemUser = "C16EE78F-4E8F-4687-A673-C5DB9ED748F2";
        [LicenseType("INT", true, true, true, false, 9)]
        public const string InternalUser = "AC22EACF-F8ED-495E-945D-22D7BCAC8EC9";

        
        #endregion

        private LicenseTypes()
        {
        }

        public static LicenseTypes Instance()
        {
            // Created on the first call and returned by every later call.
            return _instance ?? (_instance = new LicenseTypes());
        }

        public IEnumerator<ILicenseTypeModel> GetEnumerator()
        {
            // The query is deferred, so the reflection runs each time enumeration starts. Every
            // public field must carry the attribute, because a field without one yields null and
            // FillGuid would then throw on it.
            IEnumerable<LicenseTypeAttribute> q =
                from field in GetType().GetFields()
                let descriptionRoleAttribute = field.GetCustomAttribute<LicenseTypeAttribute>()
                select FillGuid(descriptionRoleAttribute, field);

            return q.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private LicenseTypeAttribute FillGuid(LicenseTypeAttribute attribute, FieldInfo field)
        {
            attribute.Name = field.Name;
            // The fields are constants, so GetValue ignores the instance argument. The result is
            // the GUID string itself, for example the AdministrativeUser constant's string for
            // that field.
            attribute.Guid = field.GetValue(this).ToString();
            return attribute;
        }

    }
}
