/*
 * Maps one domain and AD group pair to a user role, held as three plain string properties.
 */
namespace Velrinex.Client.Common.Utils.AdminSettings
{
    public class GroupMapping
    {
        private string _domain;
        private string _adGroup;
        private string _userRole;

        public string Domain
        {
            get => _domain;
            set
            {
                _domain = value;
            }
        }

        public string AdGroup
        {
            get => _adGroup;
            set
            {
                _adGroup = value;
            }
        }

        public string UserRole
        {
            get => _userRole;
            set
            {
                _userRole = value;
            }
        }

        /// <summary>
        /// Joins the values with commas. For example, "corp", "Admins" and "Admin" give
        /// "corp,Admins,Admin". A null part becomes empty, so a null AdGroup gives "corp,,Admin".
        /// </summary>
        public override string ToString() => Domain + "," + AdGroup + "," + UserRole;
    }
}
