/*
 * Attribute for business-role constants that holds a short code and an active flag, both given in
 * attribute syntax. Name and Guid start empty and are filled in by BusinessRoles when it
 * enumerates its fields.
 */
using System;

namespace Velrinex.Types
{
    public class BusinessRoleAttribute : Attribute, IBusinessRoleModel
    {
        #region Konstruktor

        /// <summary>
        /// For example, [BusinessRole("PUR", true)] gives Code "PUR" and Active true.
        /// </summary>
        public BusinessRoleAttribute(string code, bool active)
        {
            Code = code;
            Active = active;
        }

        #endregion

        #region Properties

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
            }
        }

        private string _code;

        public string Code
        {
            get => _code;
            set
            {
                _code = value;
            }
        }

        private string _guid;

        public string Guid
        {
            get => _guid;
            set
            {
                _guid = value;
            }
        }

        private bool _active;

        public bool Active
        {
            get => _active;
            set
            {
                _active = value;
            }
        }

        #endregion
    }
}
