/*
 * Wraps a CheckboxVariableType as a choice for a checkbox dashboard variable, together with the
 * field name and the variable it belongs to. ToString returns one of three constant strings for
 * YES, NO and ALL, and enum values convert to wrappers implicitly.
 */
using Velrinex.Client.Common.Wrappers;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class CheckboxVariableWrapper : EnumerableWrapper<Enumerables.CheckboxVariableType>
    {
        private string fieldName;
        public string FieldName { get => fieldName; set => fieldName = value; }

        /// <summary>
        /// The variable whose choice this is (set by the checkbox variable's view model).
        /// </summary>
        public ViewModels.DashboardVariables.DashboardVariableViewModel Value { get; set; }

        public CheckboxVariableWrapper()
        {
            // A new wrapper starts at ALL, so its text comes from CHECKBOX_INPUT_A_CASE.
            Type = Enumerables.CheckboxVariableType.ALL;
        }

        public override string ToString()
        {
            switch (Type)
            {
                case Enumerables.CheckboxVariableType.YES:
                    return Constants.CHECKBOX_INPUT_Y_CASE;
                case Enumerables.CheckboxVariableType.NO:
                    return Constants.CHECKBOX_INPUT_N_CASE;
                case Enumerables.CheckboxVariableType.ALL:
                    return Constants.CHECKBOX_INPUT_A_CASE;
                // Values other than YES, NO and ALL render as an empty string.
                default:
                    return string.Empty;
            }
        }

        public static implicit operator CheckboxVariableWrapper(Enumerables.CheckboxVariableType type) => new CheckboxVariableWrapper() { Type = type };
    }
}
