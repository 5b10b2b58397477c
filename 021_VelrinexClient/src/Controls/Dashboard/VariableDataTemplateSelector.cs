/*
 * Picks the WPF data template for a dashboard variable from the control type on its view model.
 * Five templates are assigned through plain properties backed by private fields. SelectTemplate
 * sends four control types to dedicated templates and returns null for ControlType.None. Every
 * other control type gets the text template.
 */
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Controls.Dashboard
{
    public class VariableDataTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _textVariableDataTemplate;
        private DataTemplate _datePickerDataTemplate;
        private DataTemplate _checkboxDataTemplate;
        private DataTemplate _relativeDateDataControlTemplate;
        private DataTemplate _selectionDataControlTemplate;

        public DataTemplate TextVariableDataTemplate
        {
            get => _textVariableDataTemplate;
            set
            {
                _textVariableDataTemplate = value;
            }
        }

        public DataTemplate DatePickerDataTemplate
        {
            get => _datePickerDataTemplate;
            set
            {
                _datePickerDataTemplate = value;
            }
        }

        public DataTemplate CheckboxDataTemplate
        {
            get => _checkboxDataTemplate;
            set
            {
                _checkboxDataTemplate = value;
            }
        }

        public DataTemplate RelativeDateDataControlTemplate
        {
            get => _relativeDateDataControlTemplate;
            set
            {
                _relativeDateDataControlTemplate = value;
            }
        }

        public DataTemplate SelectionDataControlTemplate
        {
            get => _selectionDataControlTemplate;
            set
            {
                _selectionDataControlTemplate = value;
            }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var variable = item as DashboardVariableWithValueViewModel;
            // A null item, an item of another type, or a missing ControlType all become
            // ControlType.None here. They therefore get null rather than falling through to the
            // text template.
            var type = variable?.ControlType?.Type ?? ControlType.None;
            switch (type)
            {
                case ControlType.DatePicker:
                    return DatePickerDataTemplate;
                case ControlType.BoolEditor:
                    return CheckboxDataTemplate;
                case ControlType.RelativeDateControl:
                    return RelativeDateDataControlTemplate;
                case ControlType.SelectionBox:
                    return SelectionDataControlTemplate;
                case ControlType.TextBox:
                case ControlType.FilterText:
                case ControlType.DateRange:
                // The default shares this branch, so DateRange, FilterText and any control type
                // not listed are shown with TextVariableDataTemplate.
                default:
                    return TextVariableDataTemplate;
                // This case is still matched exactly even though it comes after default, because
                // default is taken only when no case label matches. So None never reaches the text
                // template.
                case ControlType.None:
                    return null;
            }
        }
    }
}
