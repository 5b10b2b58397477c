/*
 * Supplies the predefined dashboard variables and the lists of default values each field type may
 * offer. CreateVariable builds a predefined DashboardVariableModel whose Name is the localized
 * caption wrapped in square brackets, and the integer and date helpers only fix its field type.
 * GetLocalizedName produces that same bracketed form, so a name it returns is what GetVariable
 * matches against AllDefaultValues. GetAvailableDefaultValuesForField maps a field type to one of
 * the shared static lists, and every name lookup reads the localizedValues dictionary.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    public class DefaultVariableValues
    {
        private static IEnumerable<DefaultVariableValue> dateValues;
        private static Dictionary<DefaultVariableValue, string> localizedValues;

        public static readonly IEnumerable<DashboardVariableModel> AllDefaultValues;
        private static readonly IEnumerable<DefaultVariableValueWrapper> integerValues;
        private static readonly IEnumerable<DefaultVariableValueWrapper> dateTimeValues;
        private static readonly IEnumerable<DefaultVariableValueWrapper> boolValues;

        /// <summary>
        /// Builds a fresh list on each call with the Yes, No and All choices in that order.
        /// </summary>
        private static List<DefaultVariableValueWrapper> GetAllBoolValues()
        {
            return new List<DefaultVariableValueWrapper>()
            {
                new DefaultVariableValueWrapper(DefaultVariableValue.Yes),
                new DefaultVariableValueWrapper(DefaultVariableValue.No),
                new DefaultVariableValueWrapper(DefaultVariableValue.All)
            };
        }

        private static List<DefaultVariableValueWrapper> GetAllDateValues()
        {
            return new List<DefaultVariableValueWrapper>()
            {
                new DefaultVariableValueWrapper(DefaultVariableValue.None),
                new DefaultVariableValueWrapper(DefaultVariableValue.ActiveClient),
                new DefaultVariableValueWrapper(DefaultVariableValue.ActiveUser)
            };
        }

        /// <summary>
        /// Integer and AutoInc share one list, and DateTime and Date share another; any other field
        /// type returns null rather than an empty list, so callers must check for null.
        /// </summary>
        public static IEnumerable<DefaultVariableValueWrapper> GetAvailableDefaultValuesForField(eFieldType fieldType)
        {
            switch (fieldType)
            {
                // AutoInc is an integer field and shares the Integer default list.
                case eFieldType.Integer:
                case eFieldType.AutoInc:
                    return integerValues;
                case eFieldType.Boolean:
                    return boolValues;
                case eFieldType.DateTime:
                // Date shares the DateTime default list.
                case eFieldType.Date:
                    return dateTimeValues;
            }

            return null;
        }

        private static DashboardVariableModel CreateIntegerVariable(DefaultVariableValue variable)
        {
            return CreateVariable(variable, eFieldType.Integer);
        }

        private static DashboardVariableModel CreateDateVariable(DefaultVariableValue variable)
        {
            return CreateVariable(variable, eFieldType.DateTime);
        }

        /// <summary>
        /// Throws KeyNotFoundException when the value has no localized caption; with a caption X,
        /// the variable gets Name "[X]", Caption "X", no control type, a wrapper of the same value
        /// as its default, and is marked Predefined.
        /// </summary>
        private static DashboardVariableModel CreateVariable(DefaultVariableValue variable, eFieldType fieldType)
        {
            var localizedName = DefaultVariableValues.localizedValues[variable];
            var bindingName = $"[{localizedName}]";

            var dashboardVariable = new DashboardVariableModel();
            dashboardVariable.Name = bindingName;
            dashboardVariable.Caption = localizedName;
            dashboardVariable.FieldType = fieldType;
            dashboardVariable.ControlType = ControlType.None;
            dashboardVariable.DefaultValue = new DefaultVariableValueWrapper(variable);
            dashboardVariable.Predefined = true;

            return dashboardVariable;
        }

        public static string GetLocalizedName(DefaultVariableValue defaultVariable)
        {
            return $"[{DefaultVariableValues.localizedValues[defaultVariable]}]";
        }

        /// <summary>
        /// Compares exact strings including the brackets; returns null when nothing matches, and
        /// SingleOrDefault throws if two predefined variables share a name.
        /// </summary>
        public static DashboardVariableModel GetVariable(string variableName)
        {
            return DefaultVariableValues.AllDefaultValues.SingleOrDefault(dv => dv.Name == variableName);
        }
    }
}
