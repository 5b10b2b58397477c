/*
 * Holds the Active Directory options as plain get/set properties: the domain list, the
 * group-to-role mappings and the flag exposed as UseNameFromAD.
 */
namespace Velrinex.Client.Common.Utils.AdminSettings
{
    public class ActiveDirectorySettings
    {
        /// <summary>
        /// Starts as an empty array rather than null, but the setter stores whatever it is given,
        /// null included.
        /// </summary>
        private string[] _domainList = new string[0];
        private GroupMapping[] _groupMappings = new GroupMapping[0];
        private bool _useUserNameFromAd;

        public string[] DomainList
        {
            get => _domainList;
            set
            {
                _domainList = value;
            }
        }

        public GroupMapping[] GroupMappings
        {
            get => _groupMappings;
            set
            {
                _groupMappings = value;
            }
        }

        /// <summary>
        /// Reads and writes _useUserNameFromAd, which defaults to false.
        /// </summary>
        public bool UseNameFromAD
        {
            get => _useUserNameFromAd;
            set
            {
                _useUserNameFromAd = value;
            }
        }
    }
}
