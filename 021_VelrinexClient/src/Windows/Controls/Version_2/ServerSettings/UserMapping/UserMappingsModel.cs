/*
 * Turns a UserMappingData snapshot into the lists the user mapping settings screen binds to, and
 * defines the directory-user view model that can make a new application user from itself.
 * FromUserMappingData first builds one group object per group name, then gives application users
 * those same instances, while directory users get fresh group objects of their own.
 * DomainUserViewModel keeps the application user it first produces, so later reads return that
 * same object.
 */
using Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels;
using Velrinex.Types.UserMapping;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping
{
    public class UserMappingsModel
    {
        private List<VelrinexUser> _dbUsers;
        private List<DomainUserViewModel> _adUsers;
        /// <summary>
        /// Only this list starts non-null, so a model made with new has an empty external list
        /// while the other lists stay null until set.
        /// </summary>
        private List<ExternalUser> _externalDbUsers = new List<ExternalUser>();
        private List<GroupViewModel> _dbGroups;
        private string[] _unavailableDomains;

        public List<VelrinexUser> DbUsers
        {
            get
            {
                return _dbUsers;
            }

            set
            {
                _dbUsers = value;
            }
        }

        public List<DomainUserViewModel> ADUsers
        {
            get
            {
                return _adUsers;
            }

            set
            {
                _adUsers = value;
            }
        }

        public List<ExternalUser> ExternalDbUsers
        {
            get
            {
                return _externalDbUsers;
            }

            set
            {
                _externalDbUsers = value;
            }
        }

        public List<GroupViewModel> DbGroups
        {
            get
            {
                return _dbGroups;
            }

            set
            {
                _dbGroups = value;
            }
        }

        /// <summary>
        /// The array is stored by reference, so FromUserMappingData leaves the model sharing the
        /// array held by the UserMappingData.
        /// </summary>
        public string[] UnavailableDomains
        {
            get => _unavailableDomains;
            set
            {
                _unavailableDomains = value;
            }
        } 

        /// <summary>
        /// Each source collection is projected with Select and ToList into new lists, so later
        /// changes to the model's lists do not touch the UserMappingData lists.
        /// </summary>
        public static UserMappingsModel FromUserMappingData(UserMappingData userMapping)
        {
            // Groups are keyed by name, which also becomes the Id; two groups with the same name
            // make ToDictionary throw, so names must be unique.
            Dictionary<string, GroupViewModel> groups = userMapping.Groups.Select(g => new GroupViewModel()
            {
                Name = g.Name,
                Id = g.Name
            }).ToDictionary(g => g.Id, g => g);

            // Application user groups are looked up in the dictionary and unknown names are
            // dropped, e.g. ["Admins", "Old"] with only "Admins" defined gives one group, the same
            // instance as in DbGroups. Directory user groups are never filtered and get new
            // objects per name.
            UserMappingsModel result = new UserMappingsModel
            {
                DbGroups = groups.Values.ToList(),
                ADUsers = userMapping.DomainUsers.Select(du => new DomainUserViewModel()
                {
                    Sid = du.Sid,
                    Name = du.Name,
                    Domain = du.Domain,
                    Email = du.Email,
                    Id = du.Id,
                    ChangedSincePreview = du.ChangedSincePreview,
                    Groups = du.Groups.Select(g => new GroupViewModel()
                    {
                        Name = g,
                        Id = g
                    }).ToList()
                }).ToList(),
                DbUsers = userMapping.Users.Select(du => new VelrinexUser()
                {
                    Sid = du.Sid,
                    Id = du.Id,
                    ChangedSincePreview = du.ChangedSincePreview,
                    Domain = du.Domain,
                    Groups = du.Groups.Where(g => groups.ContainsKey(g)).Select(g => groups[g]).ToList()
                }).ToList(),
                ExternalDbUsers = userMapping.ExternalUsers.ToList(),
                UnavailableDomains = userMapping.UnavailableDomains
            };

            return result;
        }
    }
}

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels
{
    public class DomainUserViewModel : UserViewModelBase
    {
        private string _sid;
        private string _domain;

        public string Sid
        {
            get
            {
                return _sid;
            }

            set
            {
                _sid = value;
            }
        }

        public string Domain
        {
            get
            {
                return _domain;
            }

            set
            {
                _domain = value;
            }
        }

        /// <summary>
        /// Appends the domain in parentheses, e.g. Name "jdoe" and Domain "CORP" give "jdoe
        /// (CORP)"; a null Domain gives "jdoe ()".
        /// </summary>
        public string UserNameWithDomain => Name + $" ({Domain})";

        public string Id { get; set; }

        /// <summary>
        /// The account as DOMAIN\user, the form ActiveDirectoryFunctions.DissectADUserName splits.
        /// </summary>
        public string Account => Domain + "\\" + Name;

        /// <summary>
        /// Null until VelrinexUser is first read, then filled by ToVelrinexUser and kept.
        /// </summary>
        private VelrinexUser _velrinexUser;

        /// <summary>
        /// The application user made from this directory user, made once so that a rename of it
        /// during the duplicate check stays with this user.
        /// </summary>
        public VelrinexUser VelrinexUser => _velrinexUser ??= ToVelrinexUser();

        /// <summary>
        /// Each direct call returns a new object that is not cached, so edits to it are not seen
        /// through the VelrinexUser property.
        /// </summary>
        public VelrinexUser ToVelrinexUser()
        {
            // Guid.Empty Id and empty Groups mark the result as a new application user. The login
            // name is taken over; Sid and ChangedSincePreview are not copied.
            return new VelrinexUser()
            {
                Name = Name,
                DoNotControlUsersExpiration = DoNotControlUsersExpiration,
                Email = Email,
                Domain = Domain,
                Id = System.Guid.Empty,
                IsLocked = IsLocked,
                Groups = new System.Collections.Generic.List<GroupViewModel>()
            };
        }
    }
}
