using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels
{
    /// <summary>
    /// Base class for user view models containing essential user information.
    /// </summary>
    public class UserViewModelBase
    {
        
        /// <summary>
        /// Gets or sets the login name of the user.
        /// </summary>
        public string Name
        {
            // Login name, separate from the display-oriented FullName built from FirstName and
            // LastName.
            get; 
            set; 
        }
        /// <summary>
        /// Gets or sets the first name of the user.
        /// </summary>
        public string FirstName
        {
            get;
            set; 
        }
        /// <summary>
        /// Gets or sets the last name of the user.
        /// </summary>
        public string LastName
        {
            get; 
            set;
        }
        /// <summary>
        /// Gets or sets the list of groups that the user is a member of.
        /// </summary>
        public List<GroupViewModel> Groups
        {
            // FullName reads LastName first, e.g. LastName "Smith" and FirstName "Anna" give
            // "Smith, Anna"; null parts concatenate as empty, so both null gives ", ".
            get; 
            set; 
        }
        /// <summary>
        /// Gets or sets the e-mail address of the user.
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// Gets or sets whether the user changed since the data was last shown.
        /// </summary>
        public bool ChangedSincePreview { get; set; }
        /// <summary>
        /// Gets or sets whether the account is locked.
        /// </summary>
        public bool IsLocked { get; set; }
        /// <summary>
        /// Gets or sets whether the expiry of the user's account is left unchecked.
        /// </summary>
        public bool DoNotControlUsersExpiration { get; set; }
        /// <summary>
        /// Gets the full name of the user by concatenating the last name and first name with a comma
        /// </summary>
        public string FullName => LastName + ", " + FirstName;
        /// <summary>
        /// Initializes a new instance of the <see cref="UserViewModelBase"/> class.
        /// </summary>
        public UserViewModelBase()
        {
            // Groups starts as an empty list so callers can add to it or enumerate it without a
            // null check; the setter still allows null to be assigned later.
            Groups = new List<GroupViewModel>();
        }
    }
}
