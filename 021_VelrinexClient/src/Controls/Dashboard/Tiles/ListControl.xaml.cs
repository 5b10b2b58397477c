using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Tiles
{
    /// <summary>
    /// Interaction logic for ListControl.xaml
    /// </summary>

    public partial class ListControl : UserControl
    {
        #region Properties

        /// <summary>
        /// Null when DataContext is not a ListViewModel; the handlers below dereference it
        /// directly, so they expect a ListViewModel to be set before they run.
        /// </summary>
        public ListViewModel ViewModel => DataContext as ListViewModel;

        /// <summary>
        /// Filled by GetLayoutSettings' save in serialization order and reset to null before each
        /// save, so its positions line up with the format conditions in the saved XML.
        /// </summary>
        private List<FormatConditionBase> _formatConditions;

        #endregion

        public ListControl()
        {
            this.InitializeComponent();

            // Every collection item the view serializes passes through this handler, which lets
            // GetLayoutSettings see the live format-condition objects behind the XML.
            DXSerializer.AddShouldSerializeCollectionItemHandler(
                GridControl.View,
                GridViewOnShouldSerializeCollectionItem);
            // With AddNewColumns off, restoring a layout does not add columns that appear in the
            // layout but not in the grid.
            GridSerializationOptions.SetAddNewColumns(GridControl.View, false);
        }

        #region Layout Saving/Loading

        private void GridViewOnShouldSerializeCollectionItem(
            object sender,
            XtraShouldSerailizeCollectionItemEventArgs e)
        {
            // Items of other collections, such as columns, are ignored.
            if (!(e.Item is FormatConditionBase formatCondition))
                return;
            // The list is created lazily, so it stays null when no condition is serialized;
            // GetLayoutSettings reads null as nothing to patch.
            if (_formatConditions == null)
                _formatConditions = new List<FormatConditionBase>();
            _formatConditions.Add(formatCondition);
        }

        /// <summary>
        /// Called when the View has finished loading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The layout restore is wrapped in a data-update batch.
            GridControl.BeginDataUpdate();
            // The subscription happens on Loaded, so ReloadLayout is only answered once the view
            // has loaded.
            ViewModel.ReloadLayout += OnReloadLayout;
            this.LoadXaml();
            GridControl.EndDataUpdate();
        }

        private void OnReloadLayout(object sender, ReloadLayoutEventArgs e)
        {
            // The view model reads e.Layout back after raising the event, so the serialized layout
            // is returned through the event args.
            e.Layout = GetLayoutSettings();
        }

        private async void DataControlBaseOnAutoGeneratingColumn(
            object sender,
            AutoGeneratingColumnEventArgs e)
        {
            // Failures in any branch are logged, including failures after an await. When a column
            // throws, it keeps whatever settings were applied before the exception.
            try
            {
                // The numeric source type picks which field list defines the columns. Values
                // outside the three cases leave the column as generated.
                switch ((ListTileSource)ViewModel.ValueSource.Type)
                {
                    case ListTileSource.DatabaseObject:
                    {
                        // Columns without a matching tile field are not created. Single below
                        // throws if two fields share the same field name.
                        if (ViewModel.TileFields.All(f => f.FieldName != e.Column.FieldName))
                        {
                            e.Cancel = true;
                            return;
                        }

                        var tileField = ViewModel.TileFields.Single(
                            f => f.FieldName == e.Column.FieldName);
                        var width = tileField.Width;
                        // A width of zero or less keeps the grid's default width, while 120 sets
                        // 120.
                        if (width > 0)
                            e.Column.Width = width;
                        if (!string.IsNullOrEmpty(tileField.FormatString))
                            e.Column.ActualEditSettings.DisplayFormat = tileField.FormatString;

                        // When SelectedDatabaseFields is null, no caption is looked up and the
                        // header falls back to the raw field name.
                        if (ViewModel.SelectedDatabaseFields != null)
                        {
                            var databaseField = ViewModel.SelectedDatabaseFields.SingleOrDefault(
                                f => f.FieldName == e.Column.FieldName);
                            // SingleOrDefault returns null when no field matches, which marks a
                            // missing database field. A duplicate field throws.
                            if (databaseField != null)
                            {
                                e.Column.Header = Program.Localized(
                                    databaseField.FieldCaption);
                                e.Handled = true;
                            }
                        }

                        if (!e.Handled)
                            e.Column.Header = e.Column.FieldName;
                        break;
                    }
                    // SQL and Lua SQL sources share one path. A null LuaFields cancels every
                    // column, and Single throws if two Lua fields share a Name.
                    case ListTileSource.Sql:
                    case ListTileSource.LuaSql:
                    {
                        if (ViewModel.LuaFields == null ||
                            ViewModel.LuaFields.All(f => f.Name != e.Column.FieldName))
                        {
                            e.Cancel = true;
                            return;
                        }

                        var field = ViewModel.LuaFields.Single(
                            f => f.Name == e.Column.FieldName);
                        var width = field.Width;
                        if (width > 0)
                            e.Column.Width = width;
                        if (!string.IsNullOrEmpty(field.FormatString))
                            e.Column.ActualEditSettings.DisplayFormat = field.FormatString;

                        // The header text is field.Header with variables replaced from all
                        // variables and the dashboard variables, then localized.
                        var variables = await ViewModel.GetAllVariables();
                        // The field's alignment is the header's.
                        e.Column.HorizontalHeaderContentAlignment =
                            field.HorizontalAlignment.Type;
                        e.Column.Header = Program.Localized(
                            ViewModel.Connector.ReplaceVariables(
                                variables, ViewModel.DashboardVariables, null, field.Header));
                        e.Handled = true;
                        break;
                    }
                    // Lua data tables follow the same rules as the SQL branch.
                    case ListTileSource.LuaDataTable:
                    {
                        if (ViewModel.LuaFields == null ||
                            ViewModel.LuaFields.All(f => f.Name != e.Column.FieldName))
                        {
                            e.Cancel = true;
                            return;
                        }

                        var field = ViewModel.LuaFields.Single(
                            f => f.Name == e.Column.FieldName);
                        var width = field.Width;
                        if (width > 0)
                            e.Column.Width = width;
                        if (!string.IsNullOrEmpty(field.FormatString))
                            e.Column.ActualEditSettings.DisplayFormat = field.FormatString;

                        var variables = await ViewModel.GetAllVariables();
                        e.Column.HorizontalHeaderContentAlignment =
                            field.HorizontalAlignment.Type;
                        e.Column.Header = Program.Localized(
                            ViewModel.Connector.ReplaceVariables(
                                variables, ViewModel.DashboardVariables, null, field.Header));
                        e.Handled = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError("Generating Column", ex, "Generating Column");
            }
        }

        /// <summary>
        /// Restores the grid from TileModel.LayoutSettings, and an empty string leaves the grid
        /// untouched.
        /// </summary>
        internal void LoadXaml()
        {
            if (string.IsNullOrEmpty(ViewModel.TileModel.LayoutSettings))
                return;
            if (TableView == null)
            {
                this.LogWarning("Table View Loading", null, "Load Layout");
                return;
            }

            var layout = ViewModel.TileModel.LayoutSettings;
            var columnWidths = GridControl.Columns.ToDictionary(
                c => c.FieldName,
                c => c.Width);

            // The layout string is written into memory and rewound so RestoreLayoutFromStream
            // reads it from the start.
            using (var stream = new MemoryStream())
            using (var writer = new StreamWriter(stream))
            {
                GridControl.BeginDataUpdate();
                writer.Write(layout);
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);
                try
                {
                    GridControl.RestoreLayoutFromStream(stream);
                }
                catch (Exception ex)
                {
                    // A failed restore is only logged, and the icon patching below still runs.
                    this.LogError("Load Layout", ex, "Load Layout");
                }

                var xml = new LayoutSettingsXml(layout);
                var view = TableView;
                // The saved XML holds icon names rather than images. Conditions are matched by
                // position, so they are patched only when the XML and the restored view have the
                // same number of conditions.
                if (xml.View?.FormatConditions != null && view != null &&
                    xml.View.FormatConditions.Count == view.FormatConditions.Count)
                {
                    var top = 0;
                    var restored = new List<FormatConditionBase>();
                    var current = view.FormatConditions.ToList();
                    foreach (var conditionXml in xml.View.FormatConditions)
                    {
                        // A condition with no icon name, or a name not found in
                        // DrawingImageHelpers.Images, is kept as restored.
                        if (string.IsNullOrEmpty(conditionXml.Format?.Icon) ||
                            !DrawingImageHelpers.Images.ContainsKey(conditionXml.Format.Icon))
                        {
                            restored.Add(current[top]);
                        }
                        else if (current[top] is ExpressionConditionBase condition)
                        {
                            restored.Add(condition);
                            // The Format is replaced by a copy of its style properties with Icon
                            // set to the image looked up by name. A condition that has a known
                            // icon name but is not an ExpressionConditionBase matches neither
                            // branch and is left out of restored.
                            condition.Format = new Format
                            {
                                Background = condition.Format.Background,
                                FontFamily = condition.Format.FontFamily,
                                FontSize = condition.Format.FontSize,
                                FontStretch = condition.Format.FontStretch,
                                FontStyle = condition.Format.FontStyle,
                                FontWeight = condition.Format.FontWeight,
                                Foreground = condition.Format.Foreground,
                                Icon = DrawingImageHelpers.FindDrawingImage(conditionXml.Format.Icon),
                                IconVerticalAlignment = condition.Format.IconVerticalAlignment,
                                TextDecorations = condition.Format.TextDecorations
                            };
                        }

                        ++top;
                    }

                    // Replacing the whole collection installs the patched conditions in their
                    // original order.
                    view.FormatConditions.Clear();
                    view.FormatConditions.AddRange(restored);
                }

                GridControl.EndDataUpdate();
            }

            foreach (var column in GridControl.Columns)
            {
                // Columns that did not exist before the restore keep the width the layout gave
                // them.
                if (!columnWidths.ContainsKey(column.FieldName))
                    continue;
                column.Width = columnWidths[column.FieldName];
            }
        }

        /// <summary>
        /// Returns a string representing a Serialized version of the <see cref="GridControl"/>'s layout.
        /// </summary>
        /// <returns>A string representing a Serialized version of the <see cref="GridControl"/>'s layout.</returns>
        public string GetLayoutSettings()
        {
            using var stream = new MemoryStream();
            // Resetting to null makes the handler collect only the conditions of this save.
            _formatConditions = null;
            GridControl.SaveLayoutToStream(stream);
            stream.Flush();
            stream.Position = 0L;
            var layout = new StreamReader(stream).ReadToEnd();
            // When there are no conditions, the layout is returned exactly as the grid saved it.
            if (_formatConditions == null || !_formatConditions.Any())
                return layout;

            var xml = new LayoutSettingsXml(layout);
            var top = 0;
            // Patching by position needs one XML condition per collected condition, and any
            // mismatch aborts the save.
            if (xml.View.FormatConditions.Count != _formatConditions.Count)
                throw new Exception("Save Layout");

            foreach (var formatCondition in _formatConditions)
            {
                // Example: if the third collected condition has a named icon, its name is written
                // into the third XML condition's Format.Icon. An icon without a name leaves the
                // XML's value alone.
                if (formatCondition is ExpressionConditionBase condition &&
                    condition.Format?.Icon != null)
                {
                    var iconName = DrawingImageHelpers.GetDrawingImageName(
                        condition.Format.Icon as DrawingImage);
                    if (!string.IsNullOrEmpty(iconName))
                        xml.View.FormatConditions[top].Format.Icon = iconName;
                }

                ++top;
            }

            // The patched XML is returned, not the raw grid output.
            return xml.RootXml.ToString();
        }
        #endregion

        private void GridControlOnLoaded(object sender, RoutedEventArgs e)
        {
            // The focus reset is queued on the dispatcher, so it runs after the current loading
            // work has finished.
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() => ResetFocusedRow()),
                Array.Empty<object>());
            var gridControl = sender as DevExpress.Xpf.Grid.GridControl;
            if (gridControl == null)
                return;
            foreach (var column in gridControl.Columns)
            {
                // The first column with no matching Lua field ends the loop, so that column and
                // all later ones keep their content alignment. A null LuaFields stops the loop at
                // the first column.
                if (ViewModel.LuaFields == null ||
                    ViewModel.LuaFields.All(f => f.Name != column.FieldName))
                {
                    e.Handled = true;
                    return;
                }

                var field = ViewModel.LuaFields.Single(f => f.Name == column.FieldName);
                column.ActualEditSettings.HorizontalContentAlignment =
                    field.HorizontalAlignment.ToEditSettingsHorizontalAlignment();
            }
        }

        private void OnDataContextChanged(
            object sender,
            DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old view model stops its property changes from still driving this
            // control.
            if (e.OldValue is ListViewModel oldViewModel)
                oldViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            if (ViewModel == null)
                return;
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        private void ViewModelOnPropertyChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            // Only a change of ConditionalFormattingController reapplies the display formats.
            if (!(e.PropertyName == "ConditionalFormattingController"))
            {
                return;
            }

            // Invoke runs the update synchronously on the control's dispatcher thread, even when
            // the event is raised on another thread.
            Dispatcher.Invoke(SetColumnDisplayFormats);
        }

        #region Private Methods

        private void ResetFocusedRow()
        {
            // int.MinValue is the DevExpress invalid row handle, so no row stays focused, and
            // UnselectAll clears the selection.
            TableView.FocusedRowHandle = int.MinValue;
            GridControl.UnselectAll();
        }

        private void SetColumnDisplayFormats()
        {
            // Only Boolean fields get their display format copied to the matching grid column;
            // columns the grid lacks are skipped.
            foreach (var col in ViewModel.SelectedDatabaseFields
                         .Where(f => f.FieldType == eFieldType.Boolean))
            {
                // The null-conditional yields null both for a missing column and for a column
                // without EditSettings, and either case is skipped.
                var settings = GridControl.Columns.FirstOrDefault(
                    c => c.FieldName == col.FieldName)?.EditSettings;
                if (settings == null)
                    continue;
                // The field's FormatString is copied as is, so a null or empty value also replaces
                // the column's display format.
                settings.DisplayFormat = col.FormatString;
            }
        }
        #endregion
    }
}
