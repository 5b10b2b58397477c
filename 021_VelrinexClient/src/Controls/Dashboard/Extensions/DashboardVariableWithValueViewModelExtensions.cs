/*
 * Builds the WPF editor control for a dashboard variable and wires it to the view model's Value.
 * The general Editor first checks the view model's runtime subtype (checkbox, relative date,
 * selectable), then its setting's control type, and falls back to a text box that forwards
 * keystrokes to the view model's search popup. Most editors bind Value two-way and update on every
 * property change; the server-filter ComboBoxEdit and the selection box instead write Value from
 * their own change events. The general and selectable overloads are async because the selectable
 * editor waits for server data before it shows its initial value.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Version_2.Dashboard.Converters;
using Velrinex.Client.Windows.ControlsV2.Date;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class DashboardVariableWithValueViewModelExtensions
    {
        /// <summary>
        /// Minimum width for the text boxes, the checkbox combo box and the selection box; the
        /// DateEdit, relative date control and ComboBoxEdit don't get it.
        /// </summary>
        public static readonly double VariableEditorControlMinWidth = 150;
        /// <summary>
        /// Height given to every editor built in this class.
        /// </summary>
        public static readonly double VariableEditorControlHeight = 25;

        /// <summary>
        /// Theme used by the DateEdit, checkbox combo box and filter ComboBoxEdit; the text boxes
        /// and selection box use "Velrinex" instead.
        /// </summary>
        private const string EditorThemeName = "EditorTheme";
        /// <summary>
        /// Property of each filter row that the ComboBoxEdit shows as text.
        /// </summary>
        private const string FilterDisplayMember = "DisplayText";
        /// <summary>
        /// Query name passed to SelectData when loading filters for ComboBox settings.
        /// </summary>
        private const string FilterQuery = "FilterQuery";

        /// <summary>
        /// The casts choose the more specific overloads at compile time; calling Editor on the
        /// base-typed variable would resolve to this method again and recurse without end.
        /// </summary>
        public static async Task<FrameworkElement> Editor(this DashboardVariableWithValueViewModel variableViewModel)
        {
            FrameworkElement fe;
            // Subtype checks come before the setting-type checks, so a selectable view model with
            // a ComboBox setting reaches the server-filter editor, not the plain TextBox below.
            if (variableViewModel is CheckboxDashboardVariableWithValueViewModel)
                fe = Editor((CheckboxDashboardVariableWithValueViewModel)variableViewModel);
            else if (variableViewModel is RelativeDateDashboardVariableWithValueViewModel)
                fe = Editor((RelativeDateDashboardVariableWithValueViewModel)variableViewModel);
            else if (variableViewModel is SelectableDashboardVariableWithValueViewModel)
                fe = await Editor((SelectableDashboardVariableWithValueViewModel)variableViewModel);
            else if (variableViewModel.Setting.Type == ControlType.Date)
            {
                var dateEdit = new DateEdit();
                dateEdit.FontSize = VelrinexFontSizes.Normal;
                dateEdit.Padding = new Thickness(0);
                dateEdit.Margin = new Thickness(0);
                dateEdit.Height = VariableEditorControlHeight;
                dateEdit.VerticalAlignment = VerticalAlignment.Center;
                ThemeManager.SetThemeName(dateEdit, EditorThemeName);
                // PropertyChanged pushes each date change into Value at once rather than when
                // focus leaves.
                dateEdit.SetBinding(BaseEdit.EditValueProperty, new System.Windows.Data.Binding("Value") { Source = variableViewModel, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay });
                fe = dateEdit;
            }
            else if (variableViewModel.Setting.Type == ControlType.ComboBox)
            {
                // A ComboBox setting on a view model that isn't selectable gets a plain bound
                // TextBox with no search popup handling.
                var editor = new TextBox();
                editor.FontSize = VelrinexFontSizes.Normal;
                editor.MinWidth = VariableEditorControlMinWidth;
                editor.Margin = new Thickness(0);
                editor.Height = VariableEditorControlHeight;
                editor.VerticalAlignment = VerticalAlignment.Center;
                editor.SetValue(ThemeManager.ThemeNameProperty, "Velrinex");
                editor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("Value") { Source = variableViewModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                fe = editor;
            }
            else{
                //Standard text editor
                var editor = new TextBox();
                editor.FontSize = VelrinexFontSizes.Normal;
                editor.MinWidth = VariableEditorControlMinWidth;
                editor.Margin = new Thickness(0);
                editor.Height = VariableEditorControlHeight;
                editor.VerticalAlignment = VerticalAlignment.Center;
                // Only this editor also gets the view model as DataContext; its Text binding still
                // names the source explicitly.
                editor.DataContext = variableViewModel;
                // The handler is async void, so awaited grid calls finish after KeyDown returns
                // and exceptions in them aren't seen by the caller.
                editor.KeyDown += async (sender, args) =>
                {
                    // Without a search popup, keys are handled only as ordinary typing.
                    if (variableViewModel.SearchPopup == null)
                        return;
                    var key = args.Key;
                    if (key == Key.Enter)
                    {
                        // Enter is dropped while a search request is still pending, or when
                        // LastRequestFinished() reports 50 or less, so an Enter right after a
                        // search doesn't act on stale results.
                        var waiter = variableViewModel.SearchPopup.Grid.SearchWaiter;
                        if (waiter.HasRequest())
                            return;
                        if (waiter.LastRequestFinished() <= 50)
                            return;
                        await variableViewModel.SearchPopup.Grid.HandleEnterAsync(args);
                    }
                    else if (key == Key.Up)
                    {
                        variableViewModel.SearchPopup.IsEnabled = false;
                    }
                    else if (key == Key.Down)
                    {
                        variableViewModel.SearchPopup.IsOpen = false;
                    }
                    else
                    {
                        // Every other key, including ordinary text keys, is forwarded to the popup
                        // grid.
                        await variableViewModel.SearchPopup.Grid.HandleKeyDownAsync(args);
                    }
                };
                editor.SetValue(ThemeManager.ThemeNameProperty, "Velrinex");
                // Transparent background so the box shows whatever is drawn behind it.
                editor.Background = Brushes.Transparent;
                editor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("Value") { Source = variableViewModel, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                fe = editor;
            }
            return fe;
        }

        public static FrameworkElement Editor(this CheckboxDashboardVariableWithValueViewModel variableViewModel)
        {
            // Three fixed choices; NO and YES carry the view model's Selected, ALL does not. The
            // SelectedItem binding puts the chosen wrapper object itself into Value.
            var selectionValues = new List<CheckboxVariableWrapper>(){
            new CheckboxVariableWrapper(){ Type = CheckboxVariableType.ALL },
            new CheckboxVariableWrapper(){ Type = CheckboxVariableType.NO, Selected = variableViewModel.Selected },
            new CheckboxVariableWrapper(){ Type = CheckboxVariableType.YES, Selected = variableViewModel.Selected }
        };

            var comboBox = new ComboBox();
            comboBox.FontSize = VelrinexFontSizes.Normal;
            comboBox.MinWidth = VariableEditorControlMinWidth;
            comboBox.ItemsSource = selectionValues;
            comboBox.Height = VariableEditorControlHeight;
            comboBox.VerticalAlignment = VerticalAlignment.Center;
            comboBox.Margin = new Thickness(0);
            comboBox.SetBinding(Selector.SelectedItemProperty, new System.Windows.Data.Binding("Value") { Source = variableViewModel, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay });
            ThemeManager.SetThemeName(comboBox, EditorThemeName);

            return comboBox;
        }

        public static FrameworkElement Editor(this RelativeDateDashboardVariableWithValueViewModel variableViewModel)
        {
            // The converter turns the stored Value into a date through the connector. Its result
            // is cast to DateTime, so it must return a DateTime for this method to succeed.
            var converter = new DashboardVariableToDefaultValueConverter(variableViewModel.Connector);
            var expression = new RelativeDateControl();
            expression.FontSize = VelrinexFontSizes.Normal;
            expression.CalculatedDate = (DateTime)converter.Convert(variableViewModel.Value, typeof(DateTime), new object(), CultureInfo.CurrentCulture);
            expression.Height = VariableEditorControlHeight;
            expression.SetBinding(RelativeDateControl.CalculatedDateProperty, new System.Windows.Data.Binding("Value") { Source = variableViewModel, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay });
            // MeasurementValue passes through MeasurementValueConverter, while the measurement's
            // number is bound separately via MeasurementValueEditor.
            expression.SetBinding(RelativeDateControl.SelectedMeasurementProperty, new System.Windows.Data.Binding("MeasurementValue") { Source = variableViewModel, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay, Converter = new MeasurementValueConverter() });
            expression.SetBinding(RelativeDateControl.ValueProperty, new System.Windows.Data.Binding("MeasurementValueEditor") { Source = variableViewModel, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Mode = BindingMode.TwoWay });
            return expression;
        }

        /// <summary>
        /// Uses a ComboBoxEdit of server filters for ComboBox settings; every other setting gets a
        /// VelrinexSelectionbox that loads values from the server.
        /// </summary>
        public static async Task<FrameworkElement> Editor(this SelectableDashboardVariableWithValueViewModel variableViewModel)
        {
            // ComboBox settings show only server filters that the view model has selected.
            if (variableViewModel.Setting.Type == ControlType.ComboBox)
            {
                IServerConnector connector = variableViewModel.Connector;
                var setting = new DevExpress.Xpf.Editors.ComboBoxEdit();
                setting.FontSize = VelrinexFontSizes.Normal;
                setting.DisplayMember = FilterDisplayMember;
                setting.Height = VariableEditorControlHeight;
                setting.IsTextEditable = true;
                setting.Margin = new Thickness(0);
                // The server returns all filters for the datatable, and the Where keeps those
                // whose Name exactly matches a SelectedFilters name (case-sensitive). Where is
                // deferred, so SelectedFilters is read whenever ItemsSource enumerates the result,
                // not here.
                var filters = (await connector.SelectData(
                        variableViewModel.Datatable,
                        FilterQuery,
                        SettingType.FILTERS,
                        false,
                        false))
                    .Where(filter => variableViewModel.SelectedFilters.Any(sf => string.Equals(sf.Name, filter.Name)));
                ThemeManager.SetThemeName(setting, EditorThemeName);
                setting.ItemsSource = filters;
                // A null Value leaves the edit empty instead of assigning null.
                if (variableViewModel.Value != null)
                    setting.EditValue = variableViewModel.Value;
                // Attached after the initial EditValue is set, so that assignment can't reach this
                // handler; afterwards Value holds the selected filter object.
                setting.SelectedIndexChanged += (sender, args) => variableViewModel.Value = setting.SelectedItem;
                return setting;
            }

            var editor = new VelrinexSelectionbox();
            editor.FontSize = VelrinexFontSizes.Normal;
            editor.ValidationRule = variableViewModel.ValidationRule;
            editor.Filter = variableViewModel.Filter;
            editor.Tag = variableViewModel.Connector;
            // DataProvider takes precedence as the data source, and Datatable is used only when
            // DataProvider is null.
            editor.DataTable = new ServerConnectorDataTable(variableViewModel.Connector, variableViewModel.DataProvider ?? variableViewModel.Datatable);
            editor.ReadOnly = variableViewModel.IsReadOnly;
            editor.MinWidth = VariableEditorControlMinWidth;
            editor.Height = VariableEditorControlHeight;
            editor.CaseInsensitiveAutoSuggest = true;
            editor.DataProvider = variableViewModel.DataProvider;
            editor.ShowSuggestions = true;
            editor.MultiSelect = variableViewModel.EnableMultiSelect;
            // Data is loaded before the change handler is attached and before the initial value is
            // applied.
            await editor.LoadAsync();
            editor.SelectionChanged += (sender, args) =>
            {
                // With multi-select and at least one item chosen, Value becomes the filter value
                // built from the items; otherwise, including multi-select with nothing chosen,
                // Value is the editor's raw text.
                if (editor.MultiSelect && editor.SelectedItems.Count != 0)
                    variableViewModel.Value = editor.SelectedItems.ToFilterValue(variableViewModel.Connector);
                else
                    variableViewModel.Value = editor.Editor.Text;
            };
            if (variableViewModel.Value != null)
            {
                if (variableViewModel.EnableMultiSelect)
                {
                    // A Value that isn't already a List<string> is parsed from its text: "'A','B'"
                    // splits into "'A'" and "'B'", and trimming quotes gives A and B. Spaces are
                    // kept, so "'A', 'B'" gives A and " 'B".
                    var values = variableViewModel.Value as List<string>;
                    if (values == null)
                        values = variableViewModel.Value.ToString().Split(',', StringSplitOptions.None).Select(value => value.Trim('\'')).ToList();
                    await editor.SetItemsAsync(values, true);
                }
                else
                {
                    await editor.SetTextAsync(variableViewModel.Value.ToString(), true);
                }
            }
            // The theme is applied last, after loading and setting the initial value.
            ThemeManager.SetThemeName(editor, "Velrinex");
            return editor;
        }
    }
}
