/*
 * Configures a DevExpress grid view and then rebuilds the grid's columns, summaries, sort order
 * and column layout. setupGridUI first sets view options such as row selection, auto width, the
 * row indicator and read-only navigation. It then loads the saved layout and applies a row style,
 * loaded through cHelper, to the detail view. The rebuild runs only when tableForLayout.definition
 * is set: columns come from ConnectorDataTable.Fields, JSON grid settings are applied once for
 * unnamed grids, and named grids of most types also get their saved sorting and column positions.
 * isDataBound stays true during the rebuild, and the finally block clears it on every exit,
 * enables search and, for read-only grids, raises afterSetColumnsHandler.
 */
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DataTemplate = System.Windows.DataTemplate;
using GridColumn = DevExpress.Xpf.Grid.GridColumn;
using UserControl = System.Windows.Controls.UserControl;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task setupGridUI()
        {
            this.Log("Setting up grid", null, nameof(setupGridUI));

            // Selection works on whole rows, and several rows can be selected at once.
            gridDataControl1.SelectionMode = MultiSelectMode.Row;

            // The view may be a TableView or a TreeListView, and each cast gives null for the
            // other kind, so only the settings that match the actual view are applied.
            TableView? tableView = gridDataControl1.View as TableView;

            if (tableView != null)
            {
                tableView.AutoWidth = true;
                tableView.AllowPerPixelScrolling = true;
            }

            TableView? indicatorView = gridDataControl1.View as TableView;

            if (indicatorView != null)
            {
                // The template is looked up by resource key with WPF FindResource, which throws if
                // no resource with this key can be reached from this control.
                indicatorView.RowIndicatorContentTemplate = (DataTemplate)FindResource("RowIndicatorContentTemplate");
                indicatorView.ShowIndicator = true;
            }

            TreeListView? treeListView = gridDataControl1.View as TreeListView;

            if (treeListView != null)
            {
                treeListView.AutoWidth = true;
            }

            // Row navigation and disabled editing apply to every view type, which keeps the grid
            // read-only to the user.
            gridDataControl1.View.NavigationStyle = GridViewNavigationStyle.Row;
            gridDataControl1.View.AllowEditing = false;

            if (tableView != null)
            {
                tableView.ShowGroupPanel = false;
            }

            // Detail grids sit flush inside their parent, while every other grid type gets a
            // 5-unit top margin.
            if (GridType != GridType.Detail)
            {
                Margin = new Thickness(0, 5, 0, 0);
            }

            // The layout is loaded before the table options below are set, so those options take
            // the final values even if the loaded layout set them differently.
            await loadLayoutAsync(false);

            // The footer summary, hidden horizontal lines and scroll animation are set only for
            // flat table views.
            if (gridDataControl1.View is not TreeListView && tableView != null)
            {
                tableView.ShowTotalSummary = true;
                tableView.ShowHorizontalLines = false;
                tableView.AllowScrollAnimation = true;
            }

            gridDataControl1.View.ShowSearchPanelCloseButton = false;

            TableView? detailTableView = detailView as TableView;

            // Only detail and drop-down grids have the group panel of their detail view hidden.
            if ((GridType == GridType.Detail || GridType == GridType.DropDown) && detailView is TableView)
            {
                detailTableView!.ShowGroupPanel = false;
            }

            if (detailTableView != null)
            {
                // The handler is given this grid and is then filled by LoadRowStyle from the
                // "RowStyle" setting read through the connector.
                EventSetRowStyle rowStyleHandler = new(this);

                try
                {
                    await cHelper.LoadRowStyle(ConnectorDataTable.Connector, this, rowStyleHandler, "RowStyle");
                }
                catch (Exception e)
                {
                    // A failed style load is logged, and setup carries on with the default row
                    // style.
                    this.LogException(e, nameof(setupGridUI));
                    this.LogError(e.Message);
                }

                // The style is assigned only when the handler actually received one, so an empty
                // load leaves the existing RowStyle in place.
                if (rowStyleHandler.HasStyle)
                {
                    detailTableView.RowStyle = rowStyleHandler.Style;
                }
            }

            try
            {
                // Without a layout definition no columns are built, but the finally block still
                // runs, so isDataBound is reset and search is enabled.
                if (tableForLayout.definition == null)
                {
                    return;
                }

                // isDataBound marks that columns are being rebuilt, and it stays set until the
                // finally block.
                isDataBound = true;

                // Existing columns and both summary lists are cleared, so a repeated call rebuilds
                // them from scratch instead of adding duplicates.
                gridDataControl1.Columns.Clear();

                gridDataControl1.TotalSummary.Clear();

                gridDataControl1.GroupSummary.Clear();

                gridColumns?.Clear();

                gridColumns = new VelrinexGridColumns();

                // The default font is set only when no column definitions exist yet. If it fails,
                // the error is logged and the current font is kept.
                if (columnDefinitions == null)
                {
                    try
                    {
                        FontFamily = cHelper.GetDefaultFontFamily();
                        FontSize = 13;
                    }
                    catch (Exception e)
                    {
                        this.LogException(e, nameof(setupGridUI));
                    }
                }

                // Definitions are fetched only for named grids. BI grids are keyed by
                // dataControlName, other grids use gridSettings, and the helper fills
                // columnDefinitions through the ref argument.
                if (columnDefinitions == null && dataControlName.Length > 0)
                {
                    if (GridType == GridType.BI)
                    {
                        cHelper.LoadBIColumnDefinitions(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, dataControlName, ref columnDefinitions);
                    }
                    else
                    {
                        cHelper.LoadColumnDefinitions(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, gridSettings, ref columnDefinitions);
                    }
                }

                // The stored setting counts as saved only when it equals "true" in any casing. For
                // example "True" gives true, while "1" or null gives false.
                isSettingsSaved = string.Equals(cHelper.GetGridSetting(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName), "true", StringComparison.OrdinalIgnoreCase);

                // columnOrder starts as an empty list on every run, before any columns are added.
                columnOrder = new List<string>();

                if (ConnectorDataTable.Fields != null)
                {
                    // Each field is awaited in turn, so its columns are added one field at a time,
                    // in the order the Fields dictionary enumerates.
                    foreach (KeyValuePair<string, cField> value in ConnectorDataTable.Fields)
                    {
                        await addChildColumnsAsync(value);
                    }
                }

                // JSON settings are applied only to grids without a dataControlName and only once
                // per instance, because isSettingsApplied is set before any setting is read.
                if (dataControlName == string.Empty && !isSettingsApplied)
                {
                    isSettingsApplied = true;

                    JsonElement settings = gridSettings;

                    if (settings.Elements.Exists("columns"))
                    {
                        foreach (JsonElement item in settings.Elements["columns"].Elements.Cast<JsonElement>())
                        {
                            // Each "columns" entry is deserialized to a ColumnWrapper, and its
                            // width is copied to the column with the same FieldName.
                            // SingleOrDefault throws if two columns share that FieldName.
                            ColumnWrapper? columnWrapper = Newtonsoft.Json.JsonConvert.DeserializeObject<ColumnWrapper>(item.ToString());

                            GridColumn? column = gridDataControl1.Columns.SingleOrDefault(gridColumn => gridColumn.FieldName == columnWrapper!.Field);

                            // An entry naming a column that is not in the grid is skipped, so its
                            // width is ignored.
                            if (column == null)
                            {
                                continue;
                            }

                            column.Width = columnWrapper!.Width;
                        }
                    }

                    if (settings.Elements.Exists("filter"))
                    {
                        // isFilterApplied is set only after the filter has been awaited, so it
                        // stays false if applying the filter throws.
                        await applyFilterAsync(settings.Elements["filter"].ValueString);

                        isFilterApplied = true;
                    }

                    if (settings.Elements.Exists("hideColumnHeaders"))
                    {
                        // Headers are hidden only when the stored value equals the boolean true.
                        if (settings.Elements["hideColumnHeaders"].Value.Equals(true))
                        {
                            (gridDataControl1.View as TableView)!.ShowColumnHeaders = false;
                        }
                    }

                    if (settings.Elements.Exists("groupSummary"))
                    {
                        // The group summary list is cleared again so that the settings replace it
                        // entirely.
                        gridDataControl1.GroupSummary.Clear();

                        foreach (JsonElement item in settings.Elements["groupSummary"].Elements.Cast<JsonElement>())
                        {
                            item.Resolve((string)item.Key);

                            string columnName = item.Elements["name"].ValueString;

                            // A name missing from Fields is still accepted when a grid column has
                            // that FieldName, and a cField is created for it. Otherwise the entry
                            // is skipped.
                            if (!ConnectorDataTable.Fields.TryGetValue(columnName, out cField? field))
                            {
                                if (gridDataControl1.Columns.FirstOrDefault(gridColumn => gridColumn.FieldName == columnName) == null)
                                {
                                    continue;
                                }

                                field = new cField(columnName);
                            }

                            // The type text is matched case-insensitively. A missing or unknown
                            // text leaves None, so "SUM" gives Sum, while "median" or no
                            // summarytype gives None.
                            SummaryItemType summaryItemType = SummaryItemType.None;

                            if (item.Elements.Exists("summarytype"))
                            {
                                string type = item.Elements["summarytype"].ValueString;

                                if (string.Equals(type, "average", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Average;
                                }
                                else if (string.Equals(type, "count", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Count;
                                }
                                else if (string.Equals(type, "maximum", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Max;
                                }
                                else if (string.Equals(type, "minimum", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Min;
                                }
                                else if (string.Equals(type, "sum", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Sum;
                                }
                            }

                            // The summary is shown in the footer of its own field's column. Its
                            // display format is read from "displayformat", an element every entry
                            // is expected to have.
                            GridSummaryItem gridSummaryItem = new()
                            {
                                FieldName = field.Name,
                                SummaryType = summaryItemType,
                                ShowInGroupColumnFooter = field.Name,
                                DisplayFormat = item.Elements["displayformat"].ValueString
                            };

                            gridDataControl1.GroupSummary.Add(gridSummaryItem);
                        }
                    }

                    if (settings.Elements.Exists("totalSummary"))
                    {
                        // Total summary entries have no grid-column fallback: any name that is not
                        // in ConnectorDataTable.Fields is skipped.
                        gridDataControl1.TotalSummary.Clear();

                        foreach (JsonElement item in settings.Elements["totalSummary"].Elements.Cast<JsonElement>())
                        {
                            item.Resolve((string)item.Key);

                            if (!ConnectorDataTable.Fields.TryGetValue(item.Elements["name"].ValueString, out cField? field))
                            {
                                continue;
                            }

                            // The type mapping is the same as for group summaries, with None for
                            // missing or unknown text.
                            SummaryItemType summaryItemType = SummaryItemType.None;

                            if (item.Elements.Exists("summarytype"))
                            {
                                string type = item.Elements["summarytype"].ValueString;

                                if (string.Equals(type, "average", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Average;
                                }
                                else if (string.Equals(type, "count", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Count;
                                }
                                else if (string.Equals(type, "maximum", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Max;
                                }
                                else if (string.Equals(type, "minimum", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Min;
                                }
                                else if (string.Equals(type, "sum", StringComparison.OrdinalIgnoreCase))
                                {
                                    summaryItemType = SummaryItemType.Sum;
                                }
                            }

                            GridSummaryItem gridSummaryItem = new()
                            {
                                FieldName = field.Name,
                                SummaryType = summaryItemType,
                                ShowInGroupColumnFooter = field.Name,
                                DisplayFormat = item.Elements["displayformat"].ValueString
                            };

                            gridDataControl1.TotalSummary.Add(gridSummaryItem);
                        }
                    }
                }

                // The column order is applied to every grid that reached this point, after any
                // JSON settings have been applied.
                applyColumnOrder();

                // The sort is cleared and the first row is selected before any saved sort is
                // restored below.
                gridDataControl1.SortInfo.Clear();

                gridDataControl1.SelectItem(0);

                // Unnamed, selection and multi-selection grids stop here, so the saved sorting and
                // column positions below apply only to named grids of other types.
                if (dataControlName.Length <= 0 || GridType == GridType.Selection || GridType == GridType.MultiSelection)
                {
                    return;
                }

                // Any failure while restoring the sort or columns is logged, and the grid keeps
                // whatever had been applied up to that point.
                try
                {
                    List<GridSortInfo>? sortInfos = cHelper.GetSortingData(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, gridSettings);

                    if (sortInfos != null)
                    {
                        foreach (GridSortInfo sortInfo in sortInfos)
                        {
                            GridColumn? column = gridDataControl1.Columns[sortInfo.FieldName];

                            if (column != null)
                            {
                                // Ascending stays ascending, and any other ListSortDirection
                                // becomes descending. Sort fields with no matching column are
                                // skipped.
                                gridDataControl1.SortBy(column, sortInfo.SortOrder == ListSortDirection.Ascending ? ColumnSortOrder.Ascending : ColumnSortOrder.Descending);
                            }
                        }
                    }

                    // Drop-down grids keep their restored sorting but not their saved column
                    // positions or visibility.
                    if (GridType == GridType.DropDown)
                    {
                        return;
                    }

                    List<GridColumn>? savedColumns = cHelper.GetSavedColumns(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, dataControlName);

                    if (savedColumns == null)
                    {
                        return;
                    }

                    foreach (GridColumn savedColumn in savedColumns)
                    {
                        GridColumn? column = gridDataControl1.Columns[savedColumn.FieldName];

                        if (column != null)
                        {
                            // Each column is moved to its saved VisibleIndex and then given its
                            // saved visibility. A null result from GetSavedColumns leaves the
                            // grid as it is.
                            cHelper.MoveColumn(gridDataControl1, column, savedColumn.VisibleIndex, false);
                            column.Visible = savedColumn.Visible;
                        }
                    }

                    // The data is refreshed after all saved columns have been moved and shown or
                    // hidden.
                    gridDataControl1.RefreshData();
                }
                catch (Exception e)
                {
                    this.LogException(e, nameof(setupGridUI));
                }
            }
            finally
            {
                // Only read-only grids raise afterSetColumnsHandler, and they raise it even after
                // an early return or a failed definition load.
                if (isReadOnly)
                {
                    afterSetColumnsHandler?.Invoke(this, EventArgs.Empty);
                }

                // Resetting both flags here means search is enabled and the rebuild marker is
                // cleared whichever path left the try block.
                isDataBound = false;
                isSearchEnabled = true;
            }
        }
    }
}
