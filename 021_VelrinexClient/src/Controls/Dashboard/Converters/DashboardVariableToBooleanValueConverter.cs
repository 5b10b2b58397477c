/*
 * Turns a checkbox dashboard variable model into a boolean for binding. It gives true or false
 * only when the model's value is a bool or a CheckboxVariableWrapper of type YES or NO, and null
 * in every other case.
 */
namespace Velrinex.Client.Controls.Dashboard.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Velrinex.Client.Controls.Dashboard.Enumerables;
    using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
    using Velrinex.Client.Controls.Dashboard.Wrappers;

    public class DashboardVariableToBooleanValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var model = value as CheckboxDashboardVariableWithValueModel;
            if (model == null)
            {
                return null;
            }

            // When the PrimaryAccessor lookup on the model yields null, the value is never read
            // and the result is null.
            if (SelfInstanceHolderE.Invoke(model, SelfInstanceHolderE.PrimaryAccessor) == null)
            {
                return null;
            }

            var modelData = SelfInstanceHolderE.Invoke(model, SelfInstanceHolderE.ValueAccessor);
            // A plain bool passes through unchanged. Otherwise the value must be a wrapper whose
            // Type is YES or NO, and any other Type gives null.
            if (modelData is bool)
            {
                return modelData;
            }

            var wrapper = modelData as CheckboxVariableWrapper;
            if (wrapper == null)
            {
                return null;
            }

            var type = wrapper.Type;
            if (type == CheckboxVariableType.YES)
            {
                return true;
            }

            if (type != CheckboxVariableType.NO)
            {
                return null;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
