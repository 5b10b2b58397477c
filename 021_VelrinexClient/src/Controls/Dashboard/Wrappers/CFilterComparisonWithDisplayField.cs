/*
 * Extends VariableCFilterComparison so the filter also carries the cField used for display and the
 * name of a selected object. Both constructors pass the filter arguments to the base class and
 * then store these two values.
 */
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class CFilterComparisonWithDisplayField : VariableCFilterComparison
    {
        private cField displayField;
        public cField DisplayField { get => displayField; set => displayField = value; }

        private string selectedObject;
        public string SelectedObject { get => selectedObject; set => selectedObject = value; }

        public CFilterComparisonWithDisplayField(string fieldName, eFieldComparison comparison, object value, cField displayField, string selectedObject, object value2 = null) : base(fieldName, comparison, value, value2)
        {
            DisplayField = displayField;
            SelectedObject = selectedObject;
        }

        /// <summary>
        /// Unlike the first constructor, this one takes a conjunction and no second value.
        /// </summary>
        public CFilterComparisonWithDisplayField(eFieldConjunction conjunction, string fieldName, eFieldComparison comparison, object value, cField displayField, string selectedObject) : base(conjunction, fieldName, comparison, value)
        {
            DisplayField = displayField;
            SelectedObject = selectedObject;
        }
    }
}
