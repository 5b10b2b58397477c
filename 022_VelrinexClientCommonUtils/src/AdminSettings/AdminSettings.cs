/*
 * Groups the administrator settings into an Active Directory section and the allowed
 * authentication types, with no checks on either setter.
 */
namespace Velrinex.Client.Common.Utils.AdminSettings
{
    public class AdminSettings
    {
        /// <summary>
        /// Left uninitialised, so ActiveDirectorySettings stays null until a caller assigns it.
        /// </summary>
        private ActiveDirectorySettings _activeDirectorySettings;
        private AuthenticationTypes _authenticationTypes;

        public ActiveDirectorySettings ActiveDirectorySettings
        {
            get => _activeDirectorySettings;
            set
            {
                _activeDirectorySettings = value;
            }
        }

        public AuthenticationTypes AllowedAuthenticaionTypes
        {
            get => _authenticationTypes;
            set
            {
                _authenticationTypes = value;
            }
        }
    }
}
