/*
 * Loads the rows of one detail grid for the current master record. In add-new mode it empties the
 * grid's existing table. Otherwise it looks up the grid's child object by the detail table name
 * and shows or hides the grid from that object's load state. It then links the grid to the master
 * through the key fields and filters rows by foreign key equal to master key. It either loads the
 * data from scratch with column names and saved grid settings, or refreshes the view that is
 * already there, with a fallback load when that fails.
 */
#region

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Detail view for a database object.
    /// </summary>
    /// <seealso cref="UserControl" />
    /// <seealso cref="IDatabaseObjectContainer" />
    /// <seealso cref="IDesktopUserControlWithSettings" />
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UseNameofExpression")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InheritdocInvalidUsage")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        #region protected methods

        /// <summary>
        /// Being async void, callers cannot await it or catch its exceptions, so all failures are
        /// caught inside. bForce shows and reloads the grid even when the child object is not yet
        /// marked loaded.
        /// </summary>
        [SuppressMessage("ReSharper", "RedundantJumpStatement")]
        [SuppressMessage("ReSharper", "UseNameofExpression")]
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        protected async void LoadExternData(bool bForce = false)
        {
            try
            {
                // Returns early so a new master record starts with an empty detail grid. If
                // grid.DataTable is still null, execution continues down the normal path instead.
                if (EditMode == eDataSetEditMode.AddNew && grid.DataTable != null)
                {
                    this.LogDebug(TabCaption, null, "");
                    var table = grid.DataTable.Table;
                    if (table != null) table.Rows.Clear();
                    return;
                }

                // Entry trace; a matching trace is written at the end unless the add-new branch
                // returned early.
                this.LogDebug($"{grid.DetailSetting.TableName}{TabCaption}", null, "");
                var childObjects = ConnectorDataTable.ChildDatabaseObjects;
                // With no child objects nothing is loaded and the grid's visibility is left as it
                // was.
                if (childObjects != null && childObjects.Count > 0)
                {
                    var childObject = childObjects[grid.DetailSetting.TableName];
                    // A missing child object always hides the grid; an unloaded one hides it
                    // unless bForce is set.
                    if (childObject == null || (!childObject.IsLoaded && !bForce))
                    {
                        grid.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        grid.Visibility = Visibility.Visible;
                        // If Fields is null or the master key value is null, the grid stays
                        // visible but nothing is loaded.
                        var keyValue = ConnectorDataTable.Fields?.Item(grid.DetailSetting.MasterKeyField).Value;
                        if (keyValue != null)
                        {
                            // The non-short-circuit | evaluates both operands. The result is true
                            // when the grid's key differs from the control's key, or when a reload is
                            // forced.
                            var reload = !string.Equals(grid.CurrentKey, CurrentKey) | bForce;
                            // The string form of the master key is stored as the parent value and
                            // paired with the foreign key field, which links new detail rows to
                            // the master.
                            grid.ParentKeyValue = ConnectorDataTable.Fields[grid.DetailSetting.MasterKeyField].ValueString;
                            grid.ParentKeyField = grid.DetailSetting.ForeignKeyField;
                            // Existing rows are dropped only when a reload is due, so unchanged
                            // keys keep their data until the refresh below.
                            if (reload) grid.ClearData();

                            cFilter changedFiter = null;
                            grid.IsReadOnly = false;
                            // This branch runs in add-new mode only when grid.DataTable was null
                            // at entry. changedFiter then stays null and the grid is made
                            // read-only.
                            if (EditMode != eDataSetEditMode.AddNew)
                            {
                                changedFiter = new cFilter();
                                changedFiter.Comparisons.Add(new cFilterComparison(grid.DetailSetting.ForeignKeyField,
                                    eFieldComparison.Equal,
                                    ConnectorDataTable.Fields[grid.DetailSetting.MasterKeyField].Value));
                                // The foreign-key comparison is added first, and
                                // PrepareDetailFilter receives the filter before it is applied.
                                PrepareDetailFilter(grid.DetailSetting, changedFiter);
                            }
                            else
                            {
                                grid.IsReadOnly = true;
                            }

                            try
                            {
                                // A grid without an ItemsSource gets neither a load nor a refresh.
                                if (grid.ItemsSource != null)
                                {
                                    if (string.Equals(focusedFieldName, ConnectorDataTable.Fields[""].Value.ToString()))
                                    {
                                        // Without a view there is nothing to refresh, so the data
                                        // is loaded in full with the columns from
                                        // GetFieldNamesAsync.
                                        if (grid.DataTable?.View == null)
                                        {
                                            grid.ApplyFilter(changedFiter);
                                            await grid.LoadDataAsync(Connector, grid.DetailSetting.TableName,
                                                await GetFieldNamesAsync(grid.DetailSetting), changedFiter,
                                                GridType.Detail, true, null, true, null, null, null);
                                        }
                                        else
                                        {
                                            grid.ApplyFilter(changedFiter);
                                            await grid.RefreshAsync(null, changedFiter, false);
                                        }
                                    }
                                    else
                                    {
                                        // The saved grid settings are used only if the grid has no
                                        // view yet and needs a first load.
                                        var gridSettings = LoadDetailGridSetting(grid.DetailSetting.TableName,
                                            grid.DesignName);
                                        if (grid.DataTable?.View != null)
                                        {
                                            grid.ApplyFilter(changedFiter);
                                            // An existing view is re-filtered each time, but it is
                                            // re-queried from the server only when a reload is
                                            // due.
                                            if (reload)
                                                await grid.RefreshAsync(null, changedFiter, false);
                                        }
                                        else
                                        {
                                            var columnData = await GetFieldNamesAsync(grid.DetailSetting);
                                            await grid.LoadDataAsync(Connector, grid.DetailSetting.TableName,
                                                columnData, changedFiter, GridType.Detail, true, null, true,
                                                gridSettings, null, null);
                                        }
                                    }
                                }
                            }
                            catch (NullReferenceException eN)
                            {
                                // The fallback load passes no column list and a final false
                                // argument, so the grid is still filled with the filtered rows.
                                this.LogWarning("", eN, "");
                                await grid.LoadDataAsync(Connector, grid.DetailSetting.TableName, null,
                                    changedFiter, GridType.Detail, true, null, true, null, null, null, false);
                            }
                            catch (Exception eN)
                            {
                                // Any other failure is logged and shown to the user, then the same
                                // fallback load runs. An exception thrown by the fallback reaches
                                // the outer catch.
                                this.LogError(eN, "");
                                VelrinexMessageBox.Show(eN.Message, DialogButtons.Ok, null, MessageBoxImage.None,
                                    null, null, null, null, null, false);
                                await grid.LoadDataAsync(Connector, grid.DetailSetting.TableName, null,
                                    changedFiter, GridType.Detail, true, null, true, null, null, null, false);
                            }
                        }
                    }
                }
            }
            catch (Exception eN)
            {
                // The outer catch only logs the error, so a failure here never leaves this async
                // void method.
                this.LogError(eN, "");
            }

            this.LogDebug($"{grid.DetailSetting.TableName}{TabCaption}", null, "");
        }

        #endregion
    }
}
