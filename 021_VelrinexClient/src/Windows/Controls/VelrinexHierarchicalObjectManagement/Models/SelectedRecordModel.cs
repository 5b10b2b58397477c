/*
 * Identifies a selected record by its GUID string and database name. Equality and the hash use
 * only those two fields, so changing Display never changes whether two selections compare equal.
 */
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models
{
    public class SelectedRecordModel : ISelectedTreeViewItem
    {
        private string _guid;
        public string Guid
        {
            get => _guid;
            set
            {
                if (_guid != value)
                {
                    _guid = value;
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
            if (obj is SelectedRecordModel other)
            {
                // The same Guid in two different databases gives two unequal selections.
                return Guid == other.Guid && SelectedDatabaseName == other.SelectedDatabaseName;
            }

            return false;
        }

        protected bool Equals(SelectedRecordModel other)
        {
            // Applies the same two-field rule as the object overload without the type test, for
            // this class and its subclasses.
            return Guid == other.Guid && SelectedDatabaseName == other.SelectedDatabaseName;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap instead of throwing when overflow checking is
            // on.
            unchecked
            {
                // Null fields hash to 0, and the running value is multiplied by 397 before the
                // next XOR, so field order affects the result.
                var hashCode = (Guid != null ? Guid.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SelectedDatabaseName != null ? SelectedDatabaseName.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
