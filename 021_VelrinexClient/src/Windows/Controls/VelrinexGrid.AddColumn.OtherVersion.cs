/*
 * Builds one grid column for one field definition and registers it with both the wrapper's column
 * list and the grid control. The method first drops fields by type, key, saved-settings state and
 * primary-key rules, then works out editability from the field flags and from how deep the key is
 * in dot notation. It then lets plugins supply a cell style and display template, and falls back
 * to built-in resources keyed by field type only where no plugin template was given. Double fields
 * also get sum summaries. Width comes from saved column definitions when there are any. The shared
 * columnOrder list makes results depend on the order in which fields are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid
    {
        private async Task AddColumnAsync(KeyValuePair<string, FieldDefinition> field)
        {
            // Invalid, hidden and blob fields never get a column, whatever the grid type.
            if (field.Value.Type == eFieldType.Invalid || field.Value.ControlType == eControlType.Hidden || field.Value.Type == eFieldType.Blob)
            {
                return;
            }
            // These two keys are excluded in every case; the next three are excluded only when
            // isSettingsSaved is set.
            if (field.Key == NameLookup.Get(185312) || field.Key == NameLookup.Get(185324))
            {
                return;
            }
            if (field.Key == NameLookup.Get(27938) && isSettingsSaved)
            {
                return;
            }
            if (field.Key == NameLookup.Get(185340) && isSettingsSaved)
            {
                return;
            }
            if (field.Key == NameLookup.Get(185362) && isSettingsSaved)
            {
                return;
            }

            List<string> primaryKeys = ConnectorDataTable.PrimaryKeys;
            // With no primary keys, or an empty list, every field that got past the earlier checks
            // goes on to column creation.
            if (primaryKeys != null && primaryKeys.Count > 0)
            {
                // On grids that are neither BI nor Report, a non-empty key list acts as a
                // whitelist, so only primary-key fields get columns.
                if (GridType != GridType.BI && GridType != GridType.Report && !primaryKeys.Contains(field.Key))
                {
                    return;
                }
                if (GridType == GridType.Report)
                {
                    ReportViewModel reportViewModel = ReportViewModel;
                    // For a Report grid backed by a database object, a field is kept only if the
                    // report has a field with this data member on the value axis. If no such
                    // report field exists, tileField is null, the comparison is unequal, and the
                    // field is dropped.
                    if (reportViewModel != null && reportViewModel.Model.Source.Type == ListTileSource.DatabaseObject)
                    {
                        ReportModel reportModel = ReportViewModel?.Model;
                        TileFieldModel tileField = reportModel?.Fields.FirstOrDefault(tile => tile.DataMember == field.Key);
                        if (tileField?.Axis.Type != ChartAxis.VALUE_DATA_MEMBER)
                        {
                            return;
                        }
                    }
                }
            }

            GridColumn column = new GridColumn();
            // The column name is the key with one substring swapped for another, using ordinal
            // comparison. FieldName keeps the unchanged key for data binding.
            column.Name = field.Key.Replace(NameLookup.Get(5342), NameLookup.Get(15254), StringComparison.Ordinal);
            column.FieldName = field.Key;
            // Only Report grids translate the caption; other grids show it as given.
            column.Header = GridType == GridType.Report ? LanguageManager.Instance.Translate(field.Value.Caption) : field.Value.Caption;
            column.EditTemplate = (ControlTemplate)FindResource(NameLookup.Get(185396));
            column.FilterPopupMode = FilterPopupMode.CheckedList;
            column.IsSmart = true;

            FieldDefinition definition = field.Value;
            // Any one of these flags makes the column read-only, before the key depth is looked
            // at.
            if (definition.IsReadOnly || definition.IsCalculated || !definition.IsEditable)
            {
                column.ReadOnly = true;
            }
            else
            {
                // The dot count gives the nesting depth of the key. For example, "Customer.Name"
                // is depth 1 and "Order.Customer.Name" is depth 2, which is always read-only.
                int depth = CountCharacter(field.Key, '.');
                if (depth > 1)
                {
                    column.ReadOnly = true;
                }
                else if (depth == 1)
                {
                    string parentName = field.Key.Substring(0, field.Key.IndexOf('.'));
                    // Only the first depth-1 field under a given parent stays editable. If
                    // "Customer.Name" is added first, "Customer" goes into columnOrder and a later
                    // "Customer.City" becomes read-only.
                    if (columnOrder.Exists(name => name == parentName))
                    {
                        column.ReadOnly = true;
                    }
                    else
                    {
                        columnOrder.Add(parentName);
                        column.ReadOnly = false;
                    }
                }
                else
                {
                    column.ReadOnly = false;
                }
            }

            // AllowEditing is derived from ReadOnly, so editing is off exactly when ReadOnly was
            // set above.
            column.AllowEditing = column.ReadOnly ? DefaultBoolean.False : DefaultBoolean.True;
            // Sorting is enabled only when the lookup substring appears after the first character
            // of the key. Both index 0 and absent (-1) leave sorting off.
            column.AllowSorting = field.Key.IndexOf(NameLookup.Get(5342), StringComparison.Ordinal) > 0 ? DefaultBoolean.True : DefaultBoolean.False;

            // The two plugin events are awaited one after the other. Their results feed the switch
            // below through HasStyle and HasTemplate.
            EventSetColumnStyle columnStyle = new EventSetColumnStyle(this, column.FieldName);
            await ConnectorDataTable.Connector.DoPluginEvent(this, columnStyle, NameLookup.Get(185442));
            if (columnStyle.HasStyle)
            {
                column.CellStyle = columnStyle.Style;
            }

            // A plugin display template takes priority: each built-in DisplayTemplate assignment
            // below is skipped when HasTemplate is true.
            EventSetColumnDisplayTemplate displayTemplate = new EventSetColumnDisplayTemplate(this, column.FieldName);
            await ConnectorDataTable.Connector.DoPluginEvent(this, displayTemplate, NameLookup.Get(185482));
            if (displayTemplate.HasTemplate)
            {
                column.DisplayTemplate = displayTemplate.DisplayTemplate;
            }

            switch (field.Value.Type)
            {
                case eFieldType.Text:
                    if (field.Key == NameLookup.Get(185662) && !displayTemplate.HasTemplate)
                    {
                        column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(185542)];
                    }
                    break;
                case eFieldType.Integer:
                    if (!displayTemplate.HasTemplate)
                    {
                        // Integer fields shown as URLs get the same link-style display template
                        // used for one text key, plus a special header style. Other integers get a
                        // different template.
                        if (field.Value.ControlType == eControlType.URL)
                        {
                            column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(185542)];
                            column.HeaderStyle = (Style)Resources[NameLookup.Get(185582)];
                        }
                        else
                        {
                            column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(185620)];
                        }
                    }
                    break;
                case eFieldType.Boolean:
                    CheckEditSettings checkSettings = new CheckEditSettings();
                    checkSettings.AllowNullInput = false;
                    // EditTemplate is cleared so the check-box editor from EditSettings is used
                    // instead of the shared edit template.
                    column.EditTemplate = null;
                    column.EditSettings = checkSettings;
                    string fieldName = column.FieldName;
                    if (fieldName == NameLookup.Get(185830))
                    {
                        if (!displayTemplate.HasTemplate)
                        {
                            column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(185926)];
                        }
                        // For these four Boolean keys the cell template and centred header are
                        // always set. A plugin template replaces only the display template.
                        column.CellTemplate = (DataTemplate)Resources[NameLookup.Get(185956)];
                        column.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
                    }
                    else if (fieldName == NameLookup.Get(185854))
                    {
                        if (!displayTemplate.HasTemplate)
                        {
                            column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(185998)];
                        }
                        column.CellTemplate = (DataTemplate)Resources[NameLookup.Get(186030)];
                        column.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
                    }
                    else if (fieldName == NameLookup.Get(185880))
                    {
                        if (!displayTemplate.HasTemplate)
                        {
                            column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(186074)];
                        }
                        column.CellTemplate = (DataTemplate)Resources[NameLookup.Get(186108)];
                        column.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
                    }
                    else if (fieldName == NameLookup.Get(185904))
                    {
                        if (!displayTemplate.HasTemplate)
                        {
                            column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(186154)];
                        }
                        column.CellTemplate = (DataTemplate)Resources[NameLookup.Get(186182)];
                        column.HorizontalHeaderContentAlignment = HorizontalAlignment.Center;
                    }
                    break;
                case eFieldType.Date:
                case eFieldType.DateTime:
                case eFieldType.Time:
                    // The date, date-time and time types all share one editor. Empty values are
                    // allowed, and the field's format serves as both mask and display.
                    DateEditSettings dateSettings = new DateEditSettings();
                    dateSettings.DisplayFormat = field.Value.DisplayFormat;
                    dateSettings.AllowNullInput = true;
                    dateSettings.MaskUseAsDisplayFormat = true;
                    column.EditSettings = dateSettings;
                    break;
                case eFieldType.Text:
                case eFieldType.Memo:
                    if (field.Key == NameLookup.Get(185688) && !displayTemplate.HasTemplate)
                    {
                        column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(185700)];
                    }
                    break;
                case eFieldType.Double:
                    // The display format is also used as the edit mask, so a value is typed in the
                    // same pattern it is shown in.
                    TextEditSettings textSettings = new TextEditSettings();
                    textSettings.DisplayFormat = field.Value.DisplayFormat;
                    textSettings.AllowNullInput = true;
                    textSettings.MaskUseAsDisplayFormat = true;
                    textSettings.Mask = textSettings.DisplayFormat;
                    column.EditSettings = textSettings;
                    break;
                case eFieldType.Color:
                    if (!displayTemplate.HasTemplate)
                    {
                        column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(185750)];
                    }
                    break;
                case eFieldType.Image:
                    if (!displayTemplate.HasTemplate)
                    {
                        column.DisplayTemplate = (ControlTemplate)Resources[NameLookup.Get(185800)];
                    }
                    break;
            }

            // Each Double field adds a Sum to the grid-wide total and another to each group. The
            // total's text wraps the formatted sum with the caption and two lookup strings, while
            // group sums use the bare format.
            if (field.Value.Type == eFieldType.Double)
            {
                gridDataControl1.TotalSummary.Add(new GridSummaryItem
                {
                    FieldName = field.Key,
                    SummaryType = SummaryItemType.Sum,
                    ShowInColumn = field.Key,
                    DisplayFormat = string.Concat(field.Value.Caption, NameLookup.Get(186222), field.Value.DisplayFormat, NameLookup.Get(4274))
                });
                gridDataControl1.GroupSummary.Add(new GridSummaryItem
                {
                    FieldName = field.Key,
                    SummaryType = SummaryItemType.Sum,
                    ShowInColumn = field.Key,
                    DisplayFormat = field.Value.DisplayFormat
                });
            }

            // With no saved definitions, the column starts at its minimum width. If definitions
            // exist but lack this key, the width is left at the column's default.
            if (columnDefinitions == null)
            {
                column.Width = column.MinWidth;
            }
            else if (columnDefinitions.ContainsKey(field.Key))
            {
                GridColumnWidth width = columnDefinitions[field.Key].Width;
                // A saved width of zero is treated as unset. For example, 0 gives MinWidth and 120
                // stays 120.
                column.Width = Math.Abs(width.Value) < double.Epsilon ? column.MinWidth : columnDefinitions[field.Key].Width;
            }

            // The wrapper goes into Columns and the raw column into the grid control. Adding both
            // here keeps the two lists in the same order.
            Columns.Add(new VelrinexGridColumn(column, this));
            gridDataControl1.Columns.Add(column);
        }
    }
}
