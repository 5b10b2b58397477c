/*
 * Handles a desktop menu selection by dispatching on the runtime type of the menu item's Tag. A
 * VelrinexDetailViewEx runs one of two action types, and a string runs one of three commands. A
 * VelrinexControlField or RTFBox loads or saves a value for the item's ObjectID. Errors in the
 * bulk-save and server-action branches are logged and shown in a message box; other branches let
 * exceptions propagate, so afterSelectRowHandler is skipped in that case.
 */
using Velrinex.Client.Common;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop
    {
        /// <summary>
        /// Each branch is awaited in turn, so afterSelectRowHandler at the end runs only after the
        /// selected operation has finished, including when no branch matches.
        /// </summary>
        private async Task OnMenuItemSelectedAsync(object currentItem, DesktopMenuItem menuItem)
        {
            DoWait = true;

            VelrinexDetailViewEx detailViewEx = menuItem.Tag as VelrinexDetailViewEx;
            if (detailViewEx != null)
            {
                // First action type: reads every matching row of the context table and saves each
                // one through detailViewEx, in sorted order.
                if (string.Equals(detailViewEx.ActionType, NameLookup.Get(224384), StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        this.Log(string.Format(NameLookup.Get(234534), detailViewEx.ActionType), null, NameLookup.Get(205908));
                        BusyIndicator.SetBusy(true);
                        this.CommitPendingChanges();

                        cFilter filter = new cFilter();
                        // The first two comparisons give no conjunction; the third is joined with
                        // AND and restricts rows to the menu item's ObjectID.
                        filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(224278), eFieldComparison.Unequal, NameLookup.Get(224308)));
                        filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(98184), eFieldComparison.IsNotEmpty, null));
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, NameLookup.Get(81392), eFieldComparison.Equal, menuItem.ObjectID));

                        cOrderBy orderBy = new cOrderBy();
                        // Sorting by a single field fixes the order in which rows are saved, and
                        // so which row is treated as the last one.
                        orderBy.Fields.Add(new cOrderByField(NameLookup.Get(171616), true));

                        string tableName = this.Connector.GetTableName(menuItem.Context.TableName, NameLookup.Get(98140));
                        ServerConnectorDataTable dataTable = new ServerConnectorDataTable(this.Connector, tableName);
                        await dataTable.Open(filter, orderBy, null);

                        // rowIndex is 1-based after the increment, so it equals Rows.Count exactly
                        // on the final row.
                        int rowIndex = 0;
                        // One position instance, starting with no target ID and an empty name, is
                        // passed to every SaveRecordAsync call in the loop.
                        OrderPositionDesc position = new OrderPositionDesc();
                        position.ToID = null;
                        position.PositionName = string.Empty;

                        foreach (IDataRow row in dataTable.Table.Rows)
                        {
                            rowIndex++;
                            // Copies the current row into dataTable.Fields, because
                            // SaveRecordAsync receives the whole dataTable rather than the row.
                            foreach (KeyValuePair<string, cField> field in dataTable.Fields)
                            {
                                field.Value.Value = row[field.Key];
                            }

                            // Re-resolved on every row with the same arguments used before the
                            // query.
                            tableName = this.Connector.GetTableName(menuItem.Context.TableName, NameLookup.Get(98140));
                            // With three rows, rows 1 and 2 pass false and row 3 passes
                            // menuItem.RefreshAfterwards; with zero rows nothing is saved.
                            bool isLastRow = rowIndex == dataTable.Table.Rows.Count ? menuItem.RefreshAfterwards : false;
                            await detailViewEx.SaveRecordAsync(tableName, dataTable, isLastRow, position);
                        }
                    }
                    catch (Exception exp)
                    {
                        this.LogException(exp, NameLookup.Get(205908));
                        // A failure on any row stops the remaining rows; the message is the
                        // SaveFailed text followed by the exception message.
                        VelrinexMessageBox.Show(Properties.Resources.SaveFailed + exp.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }
                    finally
                    {
                        // Runs on success and failure, so the progress text and busy indicator are
                        // always reset after the bulk save.
                        this.ProgressText = null;
                        BusyIndicator.SetBusy(false);
                    }
                }
                else if (string.Equals(detailViewEx.ActionType, NameLookup.Get(224218), StringComparison.OrdinalIgnoreCase))
                {
                    // Second action type opens the record for ObjectID in the context table
                    // instead of saving rows.
                    this.Log(string.Format(NameLookup.Get(234534), detailViewEx.ActionType), null, NameLookup.Get(205908));

                    OrderPositionDesc position = new OrderPositionDesc();
                    position.ToID = null;
                    position.PositionName = string.Empty;

                    await detailViewEx.OpenRecordAsync(menuItem.Context.TableName, menuItem.ObjectID, true, position);
                }
            }
            else if (menuItem.Tag is string)
            {
                // The Tag string is compared case-insensitively against three looked-up command
                // names; a string that matches none is only logged.
                string command = (string)menuItem.Tag;
                this.Log(string.Format(NameLookup.Get(234534), command), null, NameLookup.Get(205908));

                if (string.Equals(command, NameLookup.Get(202898), StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        BusyIndicator.SetBusy(true);
                        // Runs the server action for ObjectID, passing the desktop caption, before
                        // refreshing the grid.
                        await ServerActions.ExecuteAsync(this.Connector, this.GetDesktopCaption(null), NameLookup.Get(234602), menuItem.ObjectID, NameLookup.Get(199122));

                        VelrinexGrid grid = this.DataGrid;
                        // When there is no grid, a completed task is awaited, so the confirmation
                        // message is still shown.
                        await (grid?.RefreshAsync(false) ?? Task.CompletedTask);

                        VelrinexMessageBox.Show(Properties.Resources.ActionExecuted, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }
                    catch (Exception exp)
                    {
                        this.LogException(exp, NameLookup.Get(205908));
                        VelrinexMessageBox.Show(Properties.Resources.ActionFailed + exp.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }
                    finally
                    {
                        BusyIndicator.SetBusy(false);
                    }
                }
                else if (string.Equals(command, NameLookup.Get(201102), StringComparison.OrdinalIgnoreCase))
                {
                    // The filter text and caption are captured before breadCrumbText is cleared,
                    // so a stored breadcrumb is used once and later calls fall back to the desktop
                    // caption.
                    string filterText = this.CurrentFilterText;
                    string caption = this.breadCrumbText ?? this.GetDesktopCaption(null);
                    this.breadCrumbText = null;
                    await this.OpenLinkedObjectAsync(filterText, caption, menuItem.ObjectID);
                }
                else if (string.Equals(command, NameLookup.Get(199284), StringComparison.OrdinalIgnoreCase))
                {
                    await this.OpenDashboardAsync(menuItem.ObjectID);
                }
            }
            else
            {
                VelrinexControlField controlField = menuItem.Tag as VelrinexControlField;
                if (controlField != null)
                {
                    this.Log(NameLookup.Get(234646), null, NameLookup.Get(205908));

                    // A non-empty TableName means the value is looked up and copied into the
                    // field; an empty TableName means the field's value is saved for ObjectID.
                    if (controlField.TableName != string.Empty)
                    {
                        // Only the value field, plus the display field when one is set, are
                        // requested from the table.
                        cFieldNames fieldNames = new cFieldNames();
                        fieldNames.Add(controlField.ValueField);
                        if (controlField.DisplayField != string.Empty)
                        {
                            fieldNames.Add(controlField.DisplayField);
                        }

                        ServerConnectorDataTable dataTable = new ServerConnectorDataTable(this.Connector, controlField.TableName, fieldNames);

                        cFilter filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17076), eFieldComparison.Equal, menuItem.ObjectID));
                        await dataTable.Open(filter, null);

                        // When no row matches ObjectID, Value and DisplayValue keep whatever they
                        // held before.
                        if (dataTable.RowCount > 0)
                        {
                            controlField.Value = dataTable.Fields[controlField.ValueField].Value;
                            if (controlField.DisplayField != string.Empty)
                            {
                                controlField.DisplayValue = dataTable.Fields[controlField.DisplayField].Value;
                            }
                        }
                    }
                    else
                    {
                        this.Log(NameLookup.Get(234646), null, NameLookup.Get(205908));
                        // Saves the control field's value against the menu item's ObjectID through
                        // the connector.
                        await controlField.SaveValueAsync(this.Connector, menuItem.ObjectID);
                    }
                }
                else
                {
                    // A Tag of any other type does no work here and falls through to the handler.
                    RTFBox rtfBox = menuItem.Tag as RTFBox;
                    if (rtfBox != null)
                    {
                        this.Log(NameLookup.Get(234776), null, NameLookup.Get(205908));
                        await rtfBox.SaveValueAsync(this.Connector, menuItem.ObjectID);
                    }
                }
            }

            // The handler is optional and receives the same arguments this method was called with.
            this.afterSelectRowHandler?.Invoke(currentItem, menuItem);
        }
    }
}
