/*
 * Describes one variable used by a filter, as collected in
 * FinalFilterWithVariablesModel.UsedVariables: its name, the selected object, the field name and
 * the cField used for display. Each property only stores and returns its value, with no validation
 * or notification, so null or empty values pass through unchanged.
 */
using DevExpress.Mvvm;
using Velrinex.Database;

namespace Velrinex.Client.Controls.Dashboard.Models.Wrappers
{
    public class UsedVariableModel
    {
        private cField _displayField;
        private string _fieldName;
        private string _selectedObject;
        private string _varName;

        public cField DisplayField
        {
            get => _displayField;
            set
            {
                _displayField = value;
                return;
            }
        }

        public string FieldName
        {
            get => _fieldName;
            set
            {
                _fieldName = value;
                return;
            }
        }

        public string SelectedObject
        {
            get => _selectedObject;
            set
            {
                _selectedObject = value;
                return;
            }
        }

        public string VariableName
        {
            get => _varName;
            set
            {
                _varName = value;
                return;
            }
        }
    }
}
