using Velrinex.Client.Windows.Helpers;
using System;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels
{

    public class VelrinexUser : UserViewModelBase
    {
        private Guid _id;
        private string _sid;
        private UserMapping _mapping;

        public Guid Id { get => _id; set => _id = value; }
        public string Sid { get => _sid; set => _sid = value; }
        public UserMapping Mapping { get => _mapping; set => _mapping = value; }
        public string Domain { get; set; }

        /// <summary>
        /// An empty Id marks a user that does not exist on the server yet, as made by an import.
        /// </summary>
        public bool IsNew => Id == Guid.Empty;

        /// <summary>
        /// A non-empty Sid marks a user that is new from AD.
        /// </summary>
        public bool NewFromAd => !string.IsNullOrEmpty(Sid);
    }
}
