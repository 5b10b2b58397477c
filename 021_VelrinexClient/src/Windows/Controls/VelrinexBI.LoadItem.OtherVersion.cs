/*
 * Loads the report item selected in the tree into a new data grid, then builds a pivot grid over
 * the same loaded rows. A call resets the view, initializes the report object, adds the hidden
 * data grid, swaps in a new pivot grid, awaits the data load, then builds pivot fields from the
 * loaded field definitions and finally binds the rows. The data grid and the pivot grid are shared
 * through the class's dataGrid, CurrentGrid and pivotGrid fields.
 */
using DevExpress.Mvvm.DataAnnotations;
using Velrinex.Client.Common;
using Velrinex.Types;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Logging;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer.ServerClasses;


namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBI : UserControl, IDesktopUserControl
    {
        private async Task LoadItemAsync() 
        {
            // At least one tree item must be selected; this lookup runs before the try, so a
            // failure here is not logged by the catch below.
            var mb = VelrinexBIObject.GetVelrinexBIObject((ReportObject)treeListView1.SelectedItems[0]);
            try
            {
                ResetView();
                mb.Initialize();

                VelrinexGrid grid = new VelrinexGrid(client);
                grid.Height = 2000;
                // Starts collapsed and is made visible only after the pivot grid has been
                // replaced.
                grid.Visibility = Visibility.Collapsed;
                dataGrid = grid;
                dataGrid.GotFocus += DataGrid_GotFocus;
                dataGrid.LostFocus += DataGrid_LostFocus;
                GridContent.Children.Add(dataGrid);
                CurrentGrid = dataGrid;

                // The loading indicator is shown before the old pivot grid is removed and the data
                // is fetched.
                await Loading.ShowAsync();

                // Removing the previous pivot grid keeps only one pivot grid in GridContent across
                // repeated loads.
                if (pivotGrid != null)
                {
                    GridContent.Children.Remove(pivotGrid);
                    pivotGrid = null;
                }

                pivotGrid = new PivotGridControl();
                GridContent.Children.Add(pivotGrid);
                pivotGrid.Visibility = Visibility.Collapsed;
                dataGrid.Visibility = Visibility.Visible;

                // Awaited so that DataObject.Fields and Items are filled before the pivot fields
                // are built from them.
                await dataGrid.LoadDataAsync(mb, Settings, mb.TableName, mb.UID, mb.Query, mb.Filter, mb.SortOrder, mb.Columns, mb.Parameters);

                pivotGrid.Fields.Clear();

                // The cast requires the loaded Fields to be a Dictionary<string, cField>; any
                // other type throws and lands in the catch.
                foreach (var fie in (Dictionary<string, cField>)dataGrid.DataObject.Fields)
                {
                    // Spaces are stripped from the caption, so a field named "Order Date" gets the
                    // caption "OrderDate".
                    var caption = string.Empty + fie.Key.Replace(" ", string.Empty);

                    var fieldType = fie.Value.FieldType;

                    switch (fieldType)
                    {
                        // Each numeric field yields two pivot fields: a summed value in the data
                        // area and a filter-area copy using percent variation.
                        case eFieldType.Integer:
                        case eFieldType.Long:
                        case eFieldType.Double:
                            pivotGrid.Fields.Add(new PivotGridField(fie.Key, FieldArea.DataArea)
                            {
                                Caption = caption,
                                DisplayFolder = fie.Value.Category,
                                CellFormat = ""
                            });
                            pivotGrid.Fields.Add(new PivotGridField(fie.Key, FieldArea.FilterArea)
                            {
                                Caption = caption + "",
                                DisplayFolder = fie.Value.Category + "",
                                CellFormat = "",
                                SummaryDisplayType = FieldSummaryDisplayType.PercentVariation,
                                Visible = true
                            });
                            break;
                        // Each date field yields three column-area fields grouped by year, quarter
                        // and month, which gives one date column a drill-down hierarchy.
                        case eFieldType.Date:
                            pivotGrid.Fields.Add(new PivotGridField(fie.Key, FieldArea.ColumnArea)
                            {
                                Caption = caption + "",
                                DisplayFolder = "",
                                GroupInterval = FieldGroupInterval.DateYear
                            });
                            pivotGrid.Fields.Add(new PivotGridField(fie.Key, FieldArea.ColumnArea)
                            {
                                Caption = caption + "",
                                DisplayFolder = "",
                                GroupInterval = FieldGroupInterval.DateQuarter
                            });
                            pivotGrid.Fields.Add(new PivotGridField(fie.Key, FieldArea.ColumnArea)
                            {
                                Caption = caption + "",
                                DisplayFolder = "",
                                GroupInterval = FieldGroupInterval.DateMonth
                            });
                            break;
                        // Every other type becomes a row-area field grouped under its category
                        // folder.
                        default:
                            pivotGrid.Fields.Add(new PivotGridField(fie.Key, FieldArea.RowArea)
                            {
                                Caption = caption,
                                DisplayFolder = fie.Value.Category
                            });
                            break;
                    }
                }

                // The data source is bound only after all fields exist; BestFit then sizes the
                // pivot grid to the loaded content.
                pivotGrid.DataSource = dataGrid.DataObject.Items;
                pivotGrid.BestFit();
            }
            catch (Exception ex)
            {
                // The exception is logged with the report UID and not rethrown, so the awaiting
                // caller completes normally.
                this.LogError(ex, "VelrinexBIObject UID: " + mb.UID);
            }

        }
    }
}
