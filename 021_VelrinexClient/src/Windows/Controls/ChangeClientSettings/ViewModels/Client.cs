/*
 * Holds one client's tag, GUID string and display name; identity rests on Guid alone, so instances
 * with the same Guid compare equal whatever their name or tag.
 */
using Velrinex.Client.Windows.Controls.ChangeClientSettings;

namespace Velrinex.Client.Windows.Controls.ChangeClientSettings.ViewModels
{
    public class Client : Common.Models.ModelBase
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
            var other = obj as Client;
            // Two clients whose Guid values are both null also compare equal, since string ==
            // treats null == null as true.
            return (other != null && other.Guid == this.Guid);
        }

        public override int GetHashCode()
        {
            return Guid?.GetHashCode() ?? 0;
        }
        #endregion // Overrides
    }
}
