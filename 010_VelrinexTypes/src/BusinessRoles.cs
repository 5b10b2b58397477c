/*
 * Presents the business-role GUID constants as IBusinessRoleModel objects. Enumeration reads each
 * public field by reflection and takes its BusinessRoleAttribute for the code and active flag. It
 * then adds the field's name and GUID string. Access goes through the Instance method, which
 * creates one object on the first call and returns that same object afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Types
{
    public class BusinessRoles : IEnumerable<IBusinessRoleModel>
    {
        #region Datenfelder

        /// <summary>
        /// Every field here needs a BusinessRole attribute, because the enumerator reads the code
        /// and flag from it. All eight roles are marked active.
        /// </summary>
        [BusinessRole("BAS", true)]
        public const string BasicData = "15D83409-DF7B-4592-BA72-FB62EF09DE60";

        [BusinessRole("PUR", true)]
        public const string Purchase = "E7FA8BFD-A6A1-485E-B37F-AE8A9984A9D5";

        [BusinessRole("SAL", true)]
        public const string Sales = "E02A0D22-BC1F-4AAA-AF9A-D175371B5A36";

        [BusinessRole("FIN", true)]
        public const string Finance = "08B845ED-BD51-479D-AE8B-ABEA9A826BC3";

        [BusinessRole("INV", true)]
        public const string Inventory = "4EDB90CE-21DB-479B-8DB0-22B3B78573F7";

        [BusinessRole("ORG", true)]
        public const string Organization = "F4841D19-700D-403D-8B35-2C7A767EC4E0";

        [BusinessRole("SRC", true)]
        public const string Service = "513AE3D9-6F02-41FE-93F8-24D4CBE28048";

        [BusinessRole("MGT", true)]
        public const string Management = "E126F47C-F33B-4E18-8F45-59B34F8B9247";

        #endregion

        #region Singleton

        private BusinessRoles()
        {
        }

        private static BusinessRoles _instance;

        /// <summary>
        /// Unlike ActionTypes.Instance this is a method, so callers write BusinessRoles.Instance().
        /// </summary>
        public static BusinessRoles Instance()
        {
            if (_instance != null) return _instance;
            _instance = new BusinessRoles();
            return _instance;
        }

        #endregion

        #region IEnumerable<IBusinessRoleModel> Members

        public IEnumerator<IBusinessRoleModel> GetEnumerator()
        {
            // A public field without BusinessRoleAttribute yields null from the cast, and setting
            // Name then throws NullReferenceException.
            return GetType().GetFields()
                .Select(c =>
                {
                    var xtraBusinessRole =
                        (BusinessRoleAttribute)Attribute.GetCustomAttribute(c, typeof(BusinessRoleAttribute));
                    xtraBusinessRole.Name = c.Name;
                    // GetValue(this) on a const returns its string, e.g.
                    // "E7FA8BFD-A6A1-485E-B37F-AE8A9984A9D5" for Purchase. These GUIDs are
                    // uppercase, unlike those in ApplicationTypes.
                    xtraBusinessRole.Guid = c.GetValue(this).ToString();
                    return xtraBusinessRole;
                }).GetEnumerator();
        }

        /// <summary>
        /// IEnumerable requires this non-generic form; it forwards to the generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
