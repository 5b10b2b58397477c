/*
 * Describes one client group by tag, GUID string and display name, with equality and hashing keyed
 * only on Guid, so two groups with the same Guid act as one key in a HashSet or Dictionary.
 */
using Velrinex.Client.Common.Models;
using Velrinex.Client.Windows.Controls.ChangeClientSettings;

namespace Velrinex.Client.Windows.Controls.ChangeClientSettings.ViewModels
{
    public class ClientGroup : ModelBase
    {
        public ClientInfoTag ClientInfoTag
        {
            get => _ClientInfoTag;
            set => _ClientInfoTag = value;
        }
        private ClientInfoTag _ClientInfoTag;

        public string Guid
        {
            get => _Guid;
            set => _Guid = value;
        }
        private string _Guid;

        public string Name
        {
            get => _Name;
            set => _Name = value;
        }
        private string _Name;

        #region Overrides
        public override bool Equals(object obj)
        {
            var other = obj as ClientGroup;
            return (other != null && other.Guid == this.Guid);
        }

        public override int GetHashCode()
        {
            // A null Guid hashes to 0, which stays consistent with Equals, since Equals treats two
            // null Guids as equal.
            return Guid?.GetHashCode() ?? 0;
        }
        #endregion // Overrides
    }
}
