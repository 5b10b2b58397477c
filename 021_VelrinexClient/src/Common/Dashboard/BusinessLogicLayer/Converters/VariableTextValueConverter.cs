using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Converters
{
    public class VariableTextValueConverter : IValueConverter {

        /// <summary>
        /// A null value yields the converter parameter as fallback text; a dashboard variable
        /// yields its localized caption; anything else passes through unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value == null) return parameter;
            var vm = value as DashboardVariableViewModel;
            
            if (vm == null) return value;
            else return vm.LocalizedCaption;
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // One-way only, so bindings must not write back through this converter.
            throw new NotImplementedException();
        }
    }
}
