/*
 * Pairs a directory (AD) user with a database user, their groups and a mapping type for display
 * and editing. The name properties compare the two users' names, so AdUser and DbUser must be set
 * before they are read. Only UseFullnameFromAd raises change notifications.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using Velrinex.Types;
using Velrinex.Types.UserMapping;

#nullable enable
namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels
{
    public class UserMapping : ViewModelBase
    {
        private DomainUserViewModel? _adUser;
        private VelrinexUser _dbUser;
        private List<GroupViewModel> _groups;
        private MappingType _mappingType;

        public UserMapping(MappingType mappingType)
        {
            MappingType = mappingType;
        }

        /// <summary>
        /// Wraps a stored mapping, so IsNew is false and UseFullnameFromAd also updates it.
        /// </summary>
        public UserMapping(ExternalUser dbMapping)
        {
            MappingType = MappingType.ExistingMapping;
            DbMapping = dbMapping;
        }

        public DomainUserViewModel? AdUser
        {
            get => _adUser;
            set => _adUser = value;
        }

        public VelrinexUser DbUser
        {
            get => _dbUser;
            set => _dbUser = value;
        }

        public List<GroupViewModel> Groups
        {
            get => _groups;
            set => _groups = value;
        }

        public MappingType MappingType
        {
            get => _mappingType;
            set => _mappingType = value;
        }

        public string UserName => DbUser.Name;
        /// <summary>
        /// Empty when both names match exactly, since string.Equals is ordinal and case-sensitive.
        /// Otherwise, for an AD name "jdoe", the result is "AD: jdoe".
        /// </summary>
        public string AlternateUserName => string.Equals(AdUser.Name, DbUser.Name)
            ? string.Empty
            : $"AD: {AdUser.Name}";

        public string Fullname => DbUser.Name;
        public string AlternateFullname => string.Equals(AdUser.Name, DbUser.Name)
            ? string.Empty
            : $"AD: {AdUser.Name}";

        public bool AdNameIsUsed => string.Equals(AdUser.Name, DbUser.Name);
        public bool IsNew => DbMapping == null;

        public string UserNameWithDomain => AdUser.UserNameWithDomain;

        /// <summary>
        /// Copies the AD first and last name onto DbUser, and onto DbMapping when one exists. It
        /// then notifies both full-name properties so bound views refresh.
        /// </summary>
        public void UseFullnameFromAd()
        {
            DbUser.FirstName = AdUser.FirstName;
            DbUser.LastName = AdUser.LastName;
            if (DbMapping != null)
            {
                DbMapping.FirstName = DbUser.FirstName;
                DbMapping.LastName = DbUser.LastName;
            }
            RaisePropertyChanged(nameof(Fullname));
            RaisePropertyChanged(nameof(AlternateFullname));
        }

        /// <summary>
        /// Stays null when the MappingType constructor is used, which is what IsNew tests.
        /// </summary>
        public ExternalUser DbMapping { get; private set; }
    }
}
