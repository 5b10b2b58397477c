/*
 * Adds to the partial VelrinexListLabelStoredDesign the identifier that
 * VelrinexListLabelStoredDesigns.Item matches on, plus a list of field names.
 */
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabelStoredDesign
    {
        private string _guid;
        private List<string> _usedFields;
        public string PrintDesignGUID
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        public List<string> UsedFields
        {
            get => _usedFields;
            // The setter stores the caller's list reference, so later edits to that list show
            // through UsedFields.
            set
            {
                _usedFields = value;
            }
        }
    }
}
