/*
 * Identifies a selected child item by the parent's field name, the parent's GUID string and the
 * database name. Equality and the hash use those three fields only and leave Display out, so two
 * selections with different display text still compare equal.
 */
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models
{
    public class SelectedChildObjectModel : ISelectedTreeViewItem
    {
        private string _parentFieldName;
        public string ParentFieldName
        {
            get => _parentFieldName;
            set
            {
                // The comparison only skips an assignment of the same value; nothing else happens
                // on a change.
                if (_parentFieldName != value)
                {
                    _parentFieldName = value;
                }
            }
        }


        private string _parentGuid;
        public string ParentGuid
        {
            get => _parentGuid;
            set
            {
                if (_parentGuid != value)
                {
                    _parentGuid = value;
                }
            }
        }

        /// <summary>
        /// The text the tree shows for the selection; not part of its identity.
        /// </summary>
        public string Display { get; set; }

        private string _selectedDatabaseName;

        public string SelectedDatabaseName
        {
            get => _selectedDatabaseName;
            set
            {
                if (_selectedDatabaseName != value)
                {
                    _selectedDatabaseName = value;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is SelectedChildObjectModel other)
            {
                // String == compares by value and treats two nulls as equal, so fields left unset
                // on both sides still match.
                return ParentFieldName == other.ParentFieldName && ParentGuid == other.ParentGuid && SelectedDatabaseName == other.SelectedDatabaseName;
            }

            return false;
        }

        /// <summary>
        /// Applies the same three-field rule without the type test; it is protected, so only this
        /// class and its subclasses can call it.
        /// </summary>
        protected bool Equals(SelectedChildObjectModel other)
        {
            return ParentFieldName == other.ParentFieldName && ParentGuid == other.ParentGuid && SelectedDatabaseName == other.SelectedDatabaseName;
        }

        public override int GetHashCode()
        {
            // unchecked lets the repeated multiplication wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                // A null field contributes 0, which agrees with Equals treating two nulls as
                // equal.
                var hashCode = (ParentFieldName != null ? ParentFieldName.GetHashCode() : 0);
                // Multiplying by 397 before each XOR makes field order count, so swapping the
                // ParentFieldName and ParentGuid values usually gives a different hash.
                hashCode = (hashCode * 397) ^ (ParentGuid != null ? ParentGuid.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SelectedDatabaseName != null ? SelectedDatabaseName.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
