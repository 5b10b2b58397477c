/*
 * Handles the grid's keys, builds its columns and extends its column menu, together with the small
 * types these parts use. A key press does nothing until DataContextSource is set. Ctrl+V pastes
 * tab-separated clipboard text into the visible columns, either into the current item or as new
 * rows, depending on the grid's paste type. Delete removes the selected data row, and Ctrl+S
 * either saves the document in the data context or replaces an unstored current object with a
 * numbered copy. SetColumns builds a key per database and user, then either restores the stored
 * column sheet and adds columns for fields it lacks, or builds default columns, best-fits them and
 * stores that layout as the new sheet. VelrinexDatabase is created lazily from the connector and
 * remembers the object name of its last lookup, so AddColumnsheet relies on RetrieveColumnsheet
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Newtonsoft.Json;


namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, Velrinex.Forms.IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// The two paste branches, Delete and Ctrl+S are tested one after another on the same key
        /// press. Each paste branch needs both Ctrl+V and its own paste type, so at most one of
        /// them runs.
        /// </summary>
        private async void GridTableViewOnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (DataContextSource == null)
            {
                return;
            }

            // Stays -1 when nothing is selected or the selection is on the new-item row. Only the
            // Delete branch reads it, so Delete does nothing in those cases.
            int selectedCell = -1;

            if (TableView.SelectedCells.Count > 0)
            {
                var rowHandle = TableView.SelectedCells[0].RowHandle;

                if (rowHandle != GridControl.NewItemRowHandle)
                {
                    selectedCell = Grid.GetSelectedDataSourceRowIndex();
                }
            }

            // Cell-value paste: values fill the visible columns of the current item, left to right
            // in visible order.
            if ((keyEventArgs.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control) && GridControl.GetGridPasteType(Grid) == GridPasteType.CellValue)
            {
                // The clipboard gives null when it holds no text, and then the whole handler
                // stops, including the Delete and Ctrl+S checks.
                var text = (string)Clipboard.GetData(DataFormats.Text);

                if (text == null)
                {
                    return;
                }

                try
                {
                    // When the new-item row is opened for editing, a 100 ms wait comes before
                    // CurrentItem is read and written.
                    if (TableView.EditNewItemRow())
                    {
                        await Task.Delay(100);
                    }
                    
                    var fieldNames = Grid.Columns.Where(b => b.Visible).OrderBy(b => b.VisibleIndex).Select(b => b.FieldName).ToArray();
                    var fieldIndex = 0;

                    // Lines are split on CR and LF with empty entries removed, so CRLF endings
                    // make no blank lines. Cells are split on tabs and blank cells are dropped, so
                    // "a<tab><tab>b" gives two values, a and b, for the first two columns.
                    var lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(b => b.Split('\t').Where((b, i) => !string.IsNullOrWhiteSpace(b)).ToArray()).ToArray();

                    // fieldIndex is not reset at the end of a line. With three visible columns, "1
                    // 2" and "3 4" on two lines fill the columns with 1, 2, 3, then wrap and write
                    // 4 into the first column of the same current item.
                    foreach (var line in lines)
                    {
                        foreach (var cell in line)
                        {
                            // On wrapping, the current item's edit is ended and a new one begun,
                            // so each full pass over the columns is committed before the next one
                            // overwrites it.
                            if (fieldIndex >= fieldNames.Length)
                            {
                                var documentModel = ((IEditableObject)Grid.CurrentItem);
                                documentModel.EndEdit();
                                documentModel.BeginEdit();
                                fieldIndex = 0;
                            }

                            Grid.SetCellValue(Grid.CurrentItem, fieldNames[fieldIndex], cell);
                            fieldIndex++;
                        }
                    }
                }
                catch
                {
                    // Any failure while pasting is swallowed and reported to the user with a
                    // translated message instead of being thrown.
                    ShowInfo(Transversable341.Translate(55538), false);
                }
            }

            // Row paste: each group of values, as many as there are visible columns, becomes one
            // new row.
            if ((keyEventArgs.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control) && GridControl.GetGridPasteType(Grid) == GridPasteType.Row)
            {
                var text = (string)Clipboard.GetData(DataFormats.Text);

                if (text == null)
                {
                    return;
                }

                try
                {
                    if (TableView.EditNewItemRow())
                    {
                        await Task.Delay(500);
                    }
                    
                    int? rowHandle;

                    // beginEdit is set to false straight away, so the first cell always adds a new
                    // row. The focused row handle is only a start value that AddNewRow replaces.
                    bool beginEdit = true;

                    {
                        rowHandle = TableView.FocusedRowHandle;
                        beginEdit = false;
                    }

                    var fieldNames = Grid.Columns.Where(b => b.Visible).OrderBy(b => b.VisibleIndex).Select(b => b.FieldName).ToArray();
                    var fieldIndex = 0;

                    // Data updates are suspended while rows are added. The finally block resumes
                    // them even when setting a value throws.
                    TableView.BeginDataUpdate();

                    var lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(b => b.Split('\t').Where((b, i) => !string.IsNullOrWhiteSpace(b)).ToArray()).ToArray();

                    foreach (var line in lines)
                    {
                        foreach (var cell in line)
                        {
                            // Example with two visible columns: "a b" and "c d" on two lines add a
                            // row with a and b. The third value wraps fieldIndex, commits that row
                            // and adds a second row for c and d.
                            if (fieldIndex >= fieldNames.Length)
                            {
                                var documentModel = ((IEditableObject)Grid.CurrentItem);
                                documentModel.EndEdit();
                                documentModel.BeginEdit();
                                fieldIndex = 0;

                                beginEdit = false;
                            }

                            if (!beginEdit)
                            {
                                rowHandle = Grid.AddNewRow();
                                beginEdit = true;
                            }

                            // Values are written by row handle, so they go to the row just added
                            // rather than to CurrentItem as in the cell branch.
                            Grid.SetCellValue(rowHandle, fieldNames[fieldIndex], cell);
                            fieldIndex++;
                        }
                    }
                }
                catch
                {
                    ShowInfo(Transversable341.Translate(55538), false);
                }
                finally
                {
                    TableView.EndDataUpdate();
                }
            }

            // Delete acts only on a selected data row. A new-item row isn't deleted, but the
            // message is shown in both cases.
            if ((keyEventArgs.Key == Key.Delete) && selectedCell > -1)
            {
                var newItem = Grid.DataController.CurrentControllerRow.IsNewItem;

                if (!newItem)
                {
                    item_DeleteClick(null, null);
                }

                ShowInfo(Transversable341.Translate(55574), false);
            }

            // Ctrl+S needs a document in DataContext and a database in which new objects can be
            // created.
            if ((keyEventArgs.Key == Key.S && Keyboard.Modifiers == ModifierKeys.Control))
            {
                if (DataContext is IDocumentObject document && DataSourceDb is not null)
                {
                    // The connector table's CurrentItem is set to DataContextSource itself before
                    // the checks below.
                    ConnectorDataTable.CurrentItem = DataContextSource;

                    // An object with EntryId -1 has not been stored. Instead of saving it, a new
                    // object with the next id from DataSourceDb takes its values and becomes the
                    // table's current item, and save_content isn't called in this case.
                    if (DataContextSource?.CurrentItem is EditableObject editableObject && editableObject.EntryId == -1)
                    {
                        var newObject = (EditableObject)DataSourceDb.AddNewObjectWithId(false, editableObject.ObjectTypeId);
                        MergeEditableObject(editableObject, newObject);
                        ConnectorDataTable.CurrentItem = newObject;
                    }
                    else
                    {
                        document.save_content();
                    }
                }
            }
        }

        /// <summary>
        /// Counts how often the character occurs in the text; for example, ';' in "a;b;c" gives 2.
        /// A null text throws in Enumerable.Count.
        /// </summary>
        private int CountCharOccurrences(string text, char character)
        {
            int CountMatches() => text.Count(MatchesCharacter);

            bool MatchesCharacter(char c)
            {
                return c.Equals(character);
            }

            return CountMatches();
        }
        
        /// <summary>
        /// Rebuilds the grid's columns from a stored column sheet or from the table's fields. Every
        /// step runs inside the callback handed to PerformTaskWithGridCacheDisabled.
        /// </summary>
        public async Task SetColumns()
        {
            await Grid.PerformTaskWithGridCacheDisabled(async () =>
            {
                // Whether a filter control exists is read once, here. The filter designer is set
                // up later only if it did.
                var hasFilterControl = Grid.FilterControl != null;
                GridFilterPopupExcelDataControl dataControl;
                dataControl = Grid.GetPopupExcelDataControl();

                // A failure when naming the popup filter is ignored, and column setup goes on.
                try
                {
                    dataControl.LoadedFilterName = "Filter";
                }
                catch
                {
                }

                // The table view's height is saved so it can be put back after the columns change.
                // A height of 0 or less isn't restored.
                var oldTablePanelHeight = Grid.TableViewActualHeight;
                // The save-filter handler is removed here and added again at the end, so repeated
                // runs never attach it twice.
                if (Grid.FilterControl is DevExpress.Xpf.Grid.FilterControl filterControl2)
                {
                    try
                    {
                        filterControl2.SaveFilterClick -= tableView_SaveFilterClick;
                    }
                    catch
                    {
                    }
                }

                // The key starts as the object type number, for example "7". It is replaced by the
                // path type's rule wherever that rule's inputs are present.
                var tableNameRequestString = $"{ObjectType}";
                if (ColumnsheetPathType == ColumnsheetPathType.ConstantString && !string.IsNullOrWhiteSpace(ColumnsheetConstantString))
                {
                    tableNameRequestString = ColumnsheetConstantString;
                }

                var table = ConnectorDataTable;
                // The Standard and Custom rules need an EditableObject data context and a
                // connector table. Without them, the object type or the constant string stays as
                // the key.
                if (DataContext is EditableObject editableObject1 && table is not null)
                {
                    if (ColumnsheetPathType == ColumnsheetPathType.Standard)
                    {
                        // For example, object type 12 and table "Lines" give "12-Lines".
                        tableNameRequestString = $"{editableObject1.ObjectTypeId}-{table.ObjectName}";
                    }

                    if (ColumnsheetPathType == ColumnsheetPathType.Custom && DataContext is EditableObject editableObject2 && ColumnsheetCustomPathField is not null)
                    {
                        // Only a non-blank string value counts; any other value leaves the key as
                        // it was.
                        if (editableObject2.TryGetValue(ColumnsheetCustomPathField, out var customPath) && customPath is string customPathString && !string.IsNullOrWhiteSpace(customPathString))
                        {
                            tableNameRequestString = $"{customPath}";

                            // The text from the first '<' on is cut off, so "Orders<a>" gives
                            // "Orders".
                            if (tableNameRequestString.Contains('<'))
                            {
                                tableNameRequestString = tableNameRequestString.Split('<')[0];
                            }
                        }
                    }
                }

                // The key is hashed together with the database connection string, so the same grid
                // on another database gets another sheet. The user name is appended so each user
                // has their own sheet. With no database, the part before the colon is empty.
                tableNameRequestString = $"{Common.Utils.KeyGenerator.GetSHA256Hash($"{(DataSourceDb as VelrinexDatabase)?.DatabaseServerConnectionString}:{tableNameRequestString}")}-{CurrentUser.CurrentUserEntry.Username ?? ""}";

                if (hasFilterControl)
                {
                    // The designer is created before PrepareColumns and before the column sheet is
                    // read.
                    await SetUpFilterDesigner();
                }

                PrepareColumns();
                // Without a database nothing below runs: no sheet is read or stored, the
                // save-filter handler stays removed and FinishColumnSetup isn't called.
                if (DataSourceDb is null)
                {
                    return;
                }

                var columnsheetSource = await DataSourceDb.RetrieveColumnsheet(this, tableNameRequestString);

                // With no stored sheet, default columns are built from the fields, best-fitted and
                // stored as the new sheet. With neither a sheet nor a table, neither branch runs.
                if (columnsheetSource is null && table is not null)
                {
                    SetUpColumns();

                    try
                    {
                        // A later SetColumns can cut the 400 ms wait short by cancelling the
                        // token. The exception is ignored and the layout is stored anyway, because
                        // AddColumnsheet sits outside the try.
                        TableView.BestFitColumns();

                        bestFitCancellation?.Cancel();
                        bestFitCancellation = new CancellationTokenSource();
                        await Task.Delay(400, bestFitCancellation.Token);
                    }
                    catch
                    {
                    }

                    await DataSourceDb.AddColumnsheet(tableNameRequestString, BuildColumnsheet());
                }
                else if (columnsheetSource is not null)
                {
                    // Cancelling here also ends a best-fit wait still pending from an earlier run.
                    bestFitCancellation?.Cancel();
                    bestFitCancellation = new CancellationTokenSource();

                    // The layout is restored first, with its own 600 ms wait, so only fields the
                    // stored sheet lacks get new columns.
                    await ApplyColumnsheet(columnsheetSource);

                    if (table is not null)
                    {
                        await Task.WhenAll(table.Fields.Where(IsDisplayableField).Select(ProcessFieldAsync));
                    }
                }

                TableView.IsFilterRowVisible = false;

                // Headers and read-only flags are applied to every column, both restored and newly
                // added.
                await SetUpColumnSettings();

                // The key column is "Id" for object type 4 and "EntryId" otherwise. It is added
                // only if no column already has that field name.
                var fieldName = "EntryId";
                if (ObjectType == 4)
                {
                    fieldName = "Id";
                }

                {
                    var columnExists = Grid.Columns.Any(l => l.FieldName == fieldName);

                    if (!columnExists)
                    {
                        var newColumn = new GridColumn
                        {
                            Header = "Id",
                            Visible = false,
                            FieldName = fieldName,
                            Width = 0
                        };
                        // A failure when setting ReadOnly is ignored, and the column is still
                        // added.
                        try
                        {
                            newColumn.ReadOnly = true;
                        }
                        catch
                        {
                        }

                        newColumn.DisplayFormat = "{0:00#}";
                        Grid.Columns.Add(newColumn);
                    }
                }

                {
                    var columnExists = Grid.Columns.Any(l => l.FieldName == "SectionId");

                    // SectionId is added only for object types 2 and 3, and only when no such
                    // column exists yet.
                    if (!columnExists && ObjectType is 2 or 3)
                    {
                        var newColumn = new GridColumn
                        {
                            Header = "SectionId",
                            Visible = false,
                            FieldName = "SectionId",
                            Width = 0
                        };
                        try
                        {
                            newColumn.ReadOnly = true;
                        }
                        catch
                        {
                        }

                        newColumn.DisplayFormat = "{0:00#}";
                        Grid.Columns.Add(newColumn);
                    }
                }

                // The filter designer's column list is rebuilt from the grid's columns on each
                // run. FilterDesigner stays null if SetUpFilterDesigner never ran.
                try
                {
                    if (FilterDesigner != null)
                    {
                        FilterDesigner.Columns.Clear();
                    }
                }
                catch
                {
                }

                try
                {
                    if (Grid != null)
                    {
                        foreach (var c in Grid.Columns)
                        {
                            // Each column is handled on its own, so a failure skips only that
                            // column. MinWidth becomes 2, and the column joins the designer list
                            // unless one with the same field name is already there.
                            try
                            {
                                c.MinWidth = 2;
                                if (FilterDesigner?.Columns.All(l => l.FieldName != c.FieldName) == true)
                                {
                                    FilterDesigner.Columns.Add(c);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }

                // Puts back the height saved at the start, now that the columns have changed.
                if (oldTablePanelHeight > 0)
                {
                    Grid.TableViewActualHeight = oldTablePanelHeight;
                }

                // Attaches the save-filter handler again, matching its removal near the top.
                if (Grid.FilterControl is DevExpress.Xpf.Grid.FilterControl filterControl1)
                {
                    try
                    {
                        filterControl1.SaveFilterClick += tableView_SaveFilterClick;
                    }
                    catch
                    {
                    }
                }

                // Columns are marked as loaded only at the end of the callback.
                FinishColumnSetup();
            }, true, true);
        }

        /// <summary>
        /// Adds one column for a field when no column has its field name yet, choosing a display
        /// format from the field's DataType, and records how the field is displayed. The type is
        /// created through the assembly that holds CommonHandlers, which gives null for types
        /// outside it, so DateTime and Guid are matched by their full name instead. CreateInstance
        /// runs before the try, so an exception from it is not caught here.
        /// </summary>
        private async Task ProcessFieldAsync(KeyValuePair<string, cField> field)
        {
            if (!Grid.Columns.Any(l => l.FieldName == field.Key))
            {
                var col = new GridColumn
                {
                    FieldName = field.Key
                };

                var obj = typeof(Velrinex.Client.Common.Utils.CommonHandlers).Assembly.CreateInstance(field.Value.DataType) ?? default;

                try
                {
                    if (obj is Velrinex.Dates.Year)
                    {
                        col.DisplayFormat = "yyyy";
                        col.ColumnFilterMode = ColumnFilterMode.DistinctValues;
                    }
                    else if (obj is Velrinex.Dates.Month)
                    {
                        // Month, MonthsAndYears and Wtg use as their format whatever
                        // GetCultureString gives for a sample value built from 1970 and 1. Every
                        // date-like column filters by distinct values.
                        col.DisplayFormat = new Velrinex.Dates.Month(1970, 1).GetCultureString();
                        col.ColumnFilterMode = ColumnFilterMode.DistinctValues;
                    }
                    else if (obj is Velrinex.Dates.MonthsAndYears)
                    {
                        col.DisplayFormat = new Velrinex.Dates.MonthsAndYears(1970, 1).GetCultureString();
                        col.ColumnFilterMode = ColumnFilterMode.DistinctValues;
                    }
                    else if (obj is Velrinex.Dates.Wtg)
                    {
                        col.DisplayFormat = new Velrinex.Dates.Wtg(1970, 1).GetCultureString();
                        col.ColumnFilterMode = ColumnFilterMode.DistinctValues;
                    }
                    else if (field.Value.DataType == typeof(DateTime).FullName)
                    {
                        col.DisplayFormat = "dd.MM.yyyy HH:mm";
                        col.ColumnFilterMode = ColumnFilterMode.DistinctValues;
                    }
                    else if (obj is Velrinex.Dates.Day)
                    {
                        col.DisplayFormat = "dd.MM.yyyy";
                        col.ColumnFilterMode = ColumnFilterMode.DistinctValues;
                    }
                    else
                    {
                        // Names ending in "code", "nummer" or "ordnungszahl", in any letter case,
                        // and Guid fields get the padded format. Everything else gets the grouped
                        // number format with two decimals.
                        if (field.Key.ToLower().EndsWith("code") || field.Key.ToLower().EndsWith("nummer") || field.Key.ToLower().EndsWith("ordnungszahl") || field.Value.DataType == typeof(Guid).FullName)
                        {
                            col.DisplayFormat = "{0:00#}";
                        }
                        else
                        {
                            col.DisplayFormat = "{0:### ### ### ##0.00}";
                        }
                    }

                    // An exception while adding the column or storing its display type is ignored.
                    Grid.Columns.Add(col);

                    InsertDisplayType(field.Key, field.Value.DisplayType, field.Value.DisplayColumnname, field.Value.DisplayTablename, field.Value.ForeignKeyType);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Restores a layout text with grid updates suspended until the method ends, since the
        /// using scope also covers the await. It waits 600 ms, normalizes the text and restores it
        /// from a UTF-8 stream when gridDataControl1 exists. Any failure is ignored and leaves the
        /// current layout in place.
        /// </summary>
        internal async Task RestoreLayoutAsync(string layoutString)
        {
            using var updateScope = SuspendUpdates();
            try
            {
                await Task.Delay(600);
                layoutString = NormalizeLayout(layoutString);
                if (gridDataControl1 != null)
                {
                    using var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layoutString));
                    gridDataControl1.RestoreLayoutFromStream(stream);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hides every item whose Name equals itemName exactly; items with other names keep their
        /// visibility.
        /// </summary>
        private void FilterMenuBarItems(GridMenuEventArgs e, string itemName)
        {
            foreach (var item in e.Items.Where(it => it.Name == itemName))
            {
                item.IsVisible = false;
            }
        }

        /// <summary>
        /// Changes only column header menus: it hides two items and adds the summary entries.
        /// </summary>
        private void OnGridMenuShowing(object sender, GridMenuEventArgs e)
        {
            var type = e.MenuType;

            if (type != GridMenuType.Column)
            {
                return;
            }

            FilterMenuBarItems(e, Transversable341.Translate(55568));
            FilterMenuBarItems(e, Transversable341.Translate(55606));

            AddSummaryMenuItems(e);
        }

        /// <summary>
        /// Adds summary toggles for the column: five summary types and a customize entry, set
        /// between separators, and then sets each toggle's checked state. Each UpdateBarItemAction
        /// finds its item by ElementName, using the same translated text passed to
        /// CreateSummaryMenuItem above, so the two texts must stay the same.
        /// </summary>
        private void AddSummaryMenuItems(GridMenuEventArgs e)
        {
            e.Customizations.Add(new BarItemSeparator());

            e.Customizations.Add(CreateSummaryMenuItem(SummaryItemType.Sum, Transversable341.Translate(55634), e.MenuInfo.Column, GridControlStringId.MenuFooterSum));
            e.Customizations.Add(CreateSummaryMenuItem(SummaryItemType.Min, Transversable341.Translate(55652), e.MenuInfo.Column, GridControlStringId.MenuFooterMin));
            e.Customizations.Add(CreateSummaryMenuItem(SummaryItemType.Max, Transversable341.Translate(55670), e.MenuInfo.Column, GridControlStringId.MenuFooterMax));
            e.Customizations.Add(CreateSummaryMenuItem(SummaryItemType.Count, Transversable341.Translate(55688), e.MenuInfo.Column, GridControlStringId.MenuFooterCount));
            e.Customizations.Add(CreateSummaryMenuItem(SummaryItemType.Average, Transversable341.Translate(55710), e.MenuInfo.Column, GridControlStringId.MenuFooterAverage));

            e.Customizations.Add(new BarItemSeparator());

            // The customize entry is created with a null summary type.
            e.Customizations.Add(CreateSummaryMenuItem(null, Transversable341.Translate(55736), e.MenuInfo.Column, GridControlStringId.MenuFooterCustomize));

            e.Customizations.Add(new UpdateBarItemAction
            {
                ElementName = Transversable341.Translate(55634),
                Property = BarCheckItem.IsCheckedProperty,
                Value = CountSummaryItems(SummaryItemType.Sum, e.MenuInfo.Column)
            });
            e.Customizations.Add(new UpdateBarItemAction
            {
                ElementName = Transversable341.Translate(55652),
                Property = BarCheckItem.IsCheckedProperty,
                Value = CountSummaryItems(SummaryItemType.Min, e.MenuInfo.Column)
            });
            e.Customizations.Add(new UpdateBarItemAction
            {
                ElementName = Transversable341.Translate(55670),
                Property = BarCheckItem.IsCheckedProperty,
                Value = CountSummaryItems(SummaryItemType.Max, e.MenuInfo.Column)
            });
            e.Customizations.Add(new UpdateBarItemAction
            {
                ElementName = Transversable341.Translate(55688),
                Property = BarCheckItem.IsCheckedProperty,
                Value = CountSummaryItems(SummaryItemType.Count, e.MenuInfo.Column)
            });
            e.Customizations.Add(new UpdateBarItemAction
            {
                ElementName = Transversable341.Translate(55710),
                Property = BarCheckItem.IsCheckedProperty,
                Value = CountSummaryItems(SummaryItemType.Average, e.MenuInfo.Column)
            });
        }

        /// <summary>
        /// Returns a bool rather than a count. It is true when a summary of the type is shown in
        /// this column or has no ShowInColumn, so a Sum summary with an empty ShowInColumn checks
        /// Sum in every column's menu.
        /// </summary>
        private bool CountSummaryItems(SummaryItemType summaryType, ColumnBase column)
        {
            return (from item in Grid.TotalSummary.OfType<GridSummaryItem>()
                    where (item.ShowInColumn == column.FieldName && item.SummaryType == summaryType) || (item.SummaryType == summaryType && string.IsNullOrEmpty(item.ShowInColumn))
                    select item).Count() > 0;
        }

        /// <summary>
        /// The source the grid's data context comes from: its CurrentItem is the object being
        /// edited. Key handling waits until it is set.
        /// </summary>
        public ServerConnectorDataTable DataContextSource { get; set; }

        /// <summary>
        /// Backing field of DataSourceDb. Once created, it is kept even if the connector later
        /// changes, until the setter replaces it.
        /// </summary>
        private VelrinexDatabase dataSourceDb;

        /// <summary>
        /// The store of the grid's column sheets and new document objects, on the grid's
        /// connection; null while the grid has no connection.
        /// </summary>
        public VelrinexDatabase DataSourceDb
        {
            get
            {
                // Created on the first read that finds a connector. Until then each read returns
                // null.
                if (dataSourceDb == null && ConnectorDataTable?.Connector != null)
                {
                    dataSourceDb = new VelrinexDatabase(ConnectorDataTable.Connector);
                }

                return dataSourceDb;
            }
            set => dataSourceDb = value;
        }

        /// <summary>The logged-in user of the grid's connection (see CurrentUserInfo).</summary>
        private CurrentUserInfo CurrentUser => new CurrentUserInfo(ConnectorDataTable?.Connector);

        /// <summary>
        /// The type of the objects the grid lists: it names the column sheet and decides the key
        /// column ("Id" for 4, else "EntryId") and whether "SectionId" is added (2 and 3).
        /// </summary>
        public int ObjectType { get; set; }

        /// <summary>How the key of the grid's column sheet is made (see SetColumns).</summary>
        public ColumnsheetPathType ColumnsheetPathType { get; set; } = ColumnsheetPathType.Standard;

        /// <summary>The column sheet's key when ColumnsheetPathType is ConstantString.</summary>
        public string ColumnsheetConstantString { get; set; }

        /// <summary>
        /// The field of the edited object whose value is the column sheet's key when
        /// ColumnsheetPathType is Custom.
        /// </summary>
        public string ColumnsheetCustomPathField { get; set; }

        /// <summary>The filter designer that gets the grid's columns (see SetUpFilterDesigner).</summary>
        public GridFilterDesigner FilterDesigner { get; private set; }

        /// <summary>Cancels the wait after a best fit when SetColumns runs again.</summary>
        private CancellationTokenSource bestFitCancellation;

        /// <summary>The display settings of foreign key columns, by field name (see InsertDisplayType).</summary>
        private readonly Dictionary<string, GridColumnDisplayType> columnDisplayTypes = new Dictionary<string, GridColumnDisplayType>();

        /// <summary>
        /// Creates the filter designer for the grid's filter control, once.
        /// </summary>
        private Task SetUpFilterDesigner()
        {
            // The designer is created only once and kept for later runs.
            if (FilterDesigner == null)
            {
                FilterDesigner = new GridFilterDesigner(Grid.FilterControl);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the default columns: one for each displayable field of the grid's table.
        /// </summary>
        private void SetUpColumns()
        {
            // Without a connector table or its fields, no columns are built.
            if (ConnectorDataTable?.Fields == null)
            {
                return;
            }

            foreach (var field in ConnectorDataTable.Fields.Where(IsDisplayableField).ToList())
            {
                // ProcessFieldAsync contains no await, so each call finishes here before the next
                // starts. Its task is discarded, so any exception it holds is never seen.
                _ = ProcessFieldAsync(field);
            }
        }

        /// <summary>A field gets a column when it is known and shown in controls.</summary>
        private static bool IsDisplayableField(KeyValuePair<string, cField> field)
        {
            return field.Value != null && field.Value.ControlVisible;
        }

        /// <summary>The grid's current layout as a column sheet (the layout text).</summary>
        private string BuildColumnsheet()
        {
            // The stored value is the layout text, which ApplyColumnsheet restores as it is.
            return GetLayoutXml();
        }

        /// <summary>Restores a stored column sheet as the grid's layout.</summary>
        private Task ApplyColumnsheet(string columnsheet)
        {
            return RestoreLayoutAsync(columnsheet);
        }

        /// <summary>
        /// Gives each column of a field of the grid's table the field's caption (when the column has
        /// no header) and makes it read-only when the field is.
        /// </summary>
        private Task SetUpColumnSettings()
        {
            var fields = ConnectorDataTable?.Fields;
            if (fields == null)
            {
                return Task.CompletedTask;
            }

            foreach (var column in Grid.Columns)
            {
                // Columns with no field name, or whose field isn't in the table or is null, are
                // left as they are.
                if (column.FieldName == null || !fields.TryGetValue(column.FieldName, out var field) || field == null)
                {
                    continue;
                }

                // A header that is already set is kept; the caption only fills a missing one.
                if (column.Header == null && !string.IsNullOrEmpty(field.Caption))
                {
                    column.Header = field.Caption;
                }

                // Read-only is only ever set here, never cleared.
                if (field.ControlReadOnly)
                {
                    column.ReadOnly = true;
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>Marks the grid's columns as loaded once SetColumns has built them.</summary>
        private void FinishColumnSetup()
        {
            isColumnsLoaded = true;
        }

        /// <summary>
        /// Keeps how a foreign key column is shown: the column of which table stands in place of
        /// the key.
        /// </summary>
        private void InsertDisplayType(string fieldName, string displayType, string displayColumnname, string displayTablename, ForeignKeyType? foreignKeyType)
        {
            // A later call for the same field replaces its entry.
            columnDisplayTypes[fieldName] = new GridColumnDisplayType(displayType, displayColumnname, displayTablename, foreignKeyType);
        }

        /// <summary>Saves the filter of the filter control with the grid's layout.</summary>
        private void tableView_SaveFilterClick(object sender, RoutedEventArgs e)
        {
            SaveSetting();
        }

        /// <summary>Deletes the selected rows (the Delete key).</summary>
        private async void item_DeleteClick(object sender, RoutedEventArgs e)
        {
            // Failures are logged rather than thrown, since nothing awaits this async void
            // handler.
            try
            {
                await Delete();
            }
            catch (Exception ex)
            {
                this.LogError(ex, "item_DeleteClick");
            }
        }

        /// <summary>
        /// Copies the values of the edited object into the new object that replaces it (its own
        /// EntryId and ObjectTypeId stay).
        /// </summary>
        private static void MergeEditableObject(EditableObject source, EditableObject target)
        {
            // Each source value is written into the target, replacing any value with the same key.
            // Keys that only the target has are kept.
            foreach (var value in source.Values)
            {
                target[value.Key] = value.Value;
            }
        }
    }

    /// <summary>How the key of a grid's column sheet (its saved columns) is made.</summary>
    public enum ColumnsheetPathType
    {
        /// <summary>From the edited object's type and the table name ("12-Lines").</summary>
        Standard,
        /// <summary>The grid's ColumnsheetConstantString.</summary>
        ConstantString,
        /// <summary>The value of the edited object's ColumnsheetCustomPathField.</summary>
        Custom
    }

    /// <summary>A document shown in a grid's data context that saves its own content.</summary>
    public interface IDocumentObject
    {
        void save_content();
    }

    /// <summary>
    /// A record object edited in a grid: its values by field name, its entry id (-1 until it is
    /// stored) and its object type. BeginEdit keeps the values, CancelEdit puts them back.
    /// </summary>
    public class EditableObject : IEditableObject
    {
        /// <summary>
        /// The values as they were at BeginEdit. It is null when no edit is open, and then
        /// CancelEdit does nothing.
        /// </summary>
        private Dictionary<string, object> backup;

        public int EntryId { get; set; } = -1;

        public int ObjectTypeId { get; set; }

        public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Reading a missing field gives null instead of throwing. Setting a field adds it or
        /// replaces its value.
        /// </summary>
        public object this[string fieldName]
        {
            get => Values.TryGetValue(fieldName, out var value) ? value : null;
            set => Values[fieldName] = value;
        }

        public bool TryGetValue(string fieldName, out object value)
        {
            return Values.TryGetValue(fieldName, out value);
        }

        public void BeginEdit()
        {
            // A shallow copy: the dictionary is new, but the value objects are shared with Values.
            backup = new Dictionary<string, object>(Values);
        }

        public void EndEdit()
        {
            backup = null;
        }

        public void CancelEdit()
        {
            // Puts back exactly the saved values, removing any fields added since BeginEdit.
            if (backup == null)
            {
                return;
            }

            Values.Clear();
            foreach (var value in backup)
            {
                Values[value.Key] = value.Value;
            }

            backup = null;
        }
    }

    /// <summary>
    /// A grid's store on its server connection: the column sheets (saved columns) are kept as the
    /// user's design settings of the grid's object, by key; new document objects get the next
    /// entry id.
    /// </summary>
    public class VelrinexDatabase
    {
        private readonly Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector;
        /// <summary>
        /// The object name of the last RetrieveColumnsheet call. AddColumnsheet stores under it, so
        /// it stays null until a lookup has run.
        /// </summary>
        private string objectName;
        /// <summary>
        /// Counts per instance, so a new VelrinexDatabase starts again.
        /// </summary>
        private int lastEntryId;

        public VelrinexDatabase(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector)
        {
            this.connector = connector;
        }

        /// <summary>The server and database the connection logs in to ("server:port/database").</summary>
        public string DatabaseServerConnectionString
        {
            get
            {
                var loginData = connector?.LoginData;
                return loginData == null ? string.Empty : $"{loginData.Server}:{loginData.Port}/{loginData.Database}";
            }
        }

        /// <summary>The stored column sheet of the grid's object under the key, or null.</summary>
        public async Task<string> RetrieveColumnsheet(VelrinexGrid grid, string key)
        {
            objectName = grid.ObjectName;
            // The design setting is looked up by the grid's object name and the key. An empty
            // value counts as no sheet, so SetColumns then builds and stores a default one.
            var setting = await connector.GetDatabaseObjectDesignSetting(objectName, true, true, key);
            return string.IsNullOrEmpty(setting?.Value) ? null : setting.Value;
        }

        /// <summary>Stores the column sheet under the key, for the object last asked for.</summary>
        public Task AddColumnsheet(string key, string columnsheet)
        {
            return connector.SaveDatabaseObjectDesignSetting(objectName, true, true, key, columnsheet, string.Empty);
        }

        /// <summary>A new object of the type with the next entry id.</summary>
        public object AddNewObjectWithId(bool store, int objectTypeId)
        {
            // Pre-increment: the first id handed out by an instance is 1, the next is 2.
            return new EditableObject { EntryId = ++lastEntryId, ObjectTypeId = objectTypeId };
        }
    }

    /// <summary>The logged-in user of a connection: CurrentUserEntry is its login data (Username).</summary>
    public class CurrentUserInfo
    {
        private readonly Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector;

        public CurrentUserInfo(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector)
        {
            this.connector = connector;
        }

        /// <summary>
        /// Without a connector, or when it has no login data, an empty LoginData is returned.
        /// SetColumns turns a null Username into an empty string.
        /// </summary>
        public Velrinex.Client.Common.DataLayer.ServerClasses.ILoginData CurrentUserEntry => connector?.LoginData ?? new LoginData();
    }

    /// <summary>
    /// The filter designer of a grid: the filter control it belongs to and the columns it offers.
    /// </summary>
    public class GridFilterDesigner
    {
        public GridFilterDesigner(FilterControl filterControl)
        {
            FilterControl = filterControl;
        }

        public FilterControl FilterControl { get; }

        /// <summary>
        /// Cleared and refilled with the grid's columns on each SetColumns run.
        /// </summary>
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
    }

    /// <summary>How a foreign key column of a grid is shown (InsertDisplayType).</summary>
    public sealed record GridColumnDisplayType(string DisplayType, string DisplayColumnname, string DisplayTablename, ForeignKeyType? ForeignKeyType);
}
