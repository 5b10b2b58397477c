/*
 * Routes a popup-menu choice on the desktop to the view that is active: a dashboard, a detail
 * view, a dashboard panel, a pivot grid or a data grid. The menu's method name is the selection.
 * An empty selection restores the stored default design, and a non-empty one applies a named
 * filter or loads a dashboard. ApplyMenuSelection reads Parent and MenuArgs, so both must be set
 * first; it checks targets in a fixed order and hands a detail view with no active grid to
 * ApplyToDetailViewAsync.
 */
using System.Windows;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop
    {
        private sealed partial class DashboardLoader
        {
            // The desktop and the menu arguments the selection is applied with.
            public VelrinexDesktop Parent;
            /// <summary>
            /// MethodName carries the selection. A non-null MethodTag switches the grid path to the
            /// tagged-filter branch.
            /// </summary>
            public PopupMenuDoMethodEventArgs MenuArgs;

            /// <summary>
            /// Each branch below returns, so only the first matching target is changed:
            /// main-content dashboard, detail-view dashboard, non-grid detail view, gridless panel
            /// or pivot, then grid.
            /// </summary>
            internal async void ApplyMenuSelection()
            {
                VelrinexGrid grid = null;
                // An open detail view takes priority over ActiveGrid even when its active control
                // is not a grid, which leaves grid null here.
                if (Parent.ActiveDetailViewEx != null)
                {
                    VelrinexGrid detailGrid = Parent.ActiveDetailViewEx.ActiveControl as VelrinexGrid;
                    if (detailGrid != null)
                        grid = detailGrid;
                }
                else if (Parent.ActiveGrid != null)
                {
                    grid = Parent.ActiveGrid;
                }

                string selection = MenuArgs.MethodName;

                // Checked before the detail view, so a dashboard in main content wins. An empty
                // selection still returns, so the later branches never run.
                VelrinexDashboardOld dashboard = Parent.MainContent as VelrinexDashboardOld;
                if (dashboard != null)
                {
                    if (selection != string.Empty)
                        await dashboard.ApplyFilterAsync(selection);
                    return;
                }

                object detailContent = Parent.ActiveDetailViewEx != null ? Parent.ActiveDetailViewEx.Content : null;
                if (detailContent is VelrinexDashboardOld)
                {
                    if (selection != string.Empty)
                        await ((VelrinexDashboardOld)detailContent).ApplyFilterAsync(selection);
                    return;
                }

                // Reached only when the detail view's content is not a dashboard.
                if (Parent.ActiveDetailViewEx != null && !(Parent.ActiveDetailViewEx.ActiveControl is VelrinexGrid))
                {
                    await ApplyToDetailViewAsync(selection);
                    return;
                }

                if (grid == null)
                {
                    if (Parent.DashboardPanel != null)
                    {
                        // Blank or whitespace names are ignored, so no dashboard lookup is made.
                        if (string.IsNullOrWhiteSpace(selection))
                            return;

                        // The loaded model's Definition text replaces the panel dashboard's
                        // content.
                        DashboardModel dashboardModel = await Parent.Connector.LoadDashboardAsync(selection);
                        string definition = dashboardModel.Definition;
                        await Parent.DashboardPanel.Dashboard.LoadAsync(definition);
                        return;
                    }

                    // Any other main content is left unchanged. A pivot grid gets the selection
                    // even when it is empty.
                    if (Parent.MainContent is PivotGrid.PivotGrid)
                        await ((PivotGrid.PivotGrid)Parent.MainContent).ApplyFilterAsync(selection);
                    return;
                }

                string filterName = string.Empty;
                string filterValue = string.Empty;
                string filterField = string.Empty;
                string filterCondition = string.Empty;

                if (selection == string.Empty)
                {
                    IObjectDesignSetting setting;
                    // Detail grids keep their design under the parent grid name joined to the
                    // detail name; for example, "Orders" + "Lines" gives "OrdersLines". Other
                    // grids use the desktop's DesignName.
                    if (grid.GridType == GridType.Detail)
                    {
                        Parent.Connector.ReadFilterSettings(grid.ObjectName, ref filterName, ref filterValue, ref filterField, ref filterCondition);
                        setting = await Parent.Connector.GetDatabaseObjectDesignSetting(grid.ObjectName, true, false, grid.ParentGridName + grid.DetailName);
                    }
                    else
                    {
                        Parent.Connector.ReadFilterSettings(Parent.DesignName, ref filterName, ref filterValue, ref filterField, ref filterCondition);
                        setting = await Parent.Connector.GetDatabaseObjectDesignSetting(Parent.DesignName, true, false, NameLookup.Get(17128));
                    }

                    string layout = setting.Configuration;
                    // With an empty stored layout the grid keeps its current layout and data, but
                    // the filter text below is still cleared.
                    if (layout.Length > 0)
                    {
                        grid.SavedLayout = layout;
                        // The grid is filtered with the restored layout before its data is
                        // refreshed.
                        await grid.FilterDataAsync(false, null);
                        await grid.RefreshDataAsync(true, string.Empty, true, false);
                    }

                    grid.SetFilterText(string.Empty);
                    grid.UpdateFilterDisplay();
                    return;
                }

                if (object.Equals(selection, NameLookup.Get(170948)))
                {
                    // Marks the desktop as using the standard filter and replaces the grid filter
                    // with a new cFilter, without reloading data.
                    Parent.IsStandardFilter = true;
                    grid.SelectedFilterName = null;
                    grid.SetFilter(new cFilter());
                    return;
                }

                if (MenuArgs.MethodTag != null)
                {
                    // Only a tag equal to NameLookup.Get(11404) applies the filter. Any other tag
                    // returns with nothing changed.
                    if (MenuArgs.MethodTag as string != NameLookup.Get(11404))
                        return;

                    await grid.ApplyFilterAsync(selection);
                    return;
                }

                // Empty selections returned earlier, so this branch runs only for a null selection
                // on a detail grid.
                if (grid.GridType == GridType.Detail && string.IsNullOrEmpty(selection))
                {
                    grid.ResetColumns();
                    await grid.RefreshAsync(true);
                    cFieldNames fieldNames = new cFieldNames();
                    // LoadFieldNamesAsync returns a pair, and its second item holds the loaded
                    // field names.
                    fieldNames = (await grid.LoadFieldNamesAsync(Parent.Connector, grid.ObjectName, fieldNames)).Item2;
                    // The table filter is cleared before the new field names are set and the data
                    // is refreshed.
                    grid.ConnectorDataTable.Filter = null;
                    grid.ConnectorDataTable.FieldNames = fieldNames;
                    await grid.RefreshDataAsync(true, string.Empty, true, false);
                }
                else
                {
                    Parent.IsStandardFilter = false;
                    // Loads the grid through the named filter and marks the desktop as no longer
                    // on the standard filter.
                    await grid.LoadAsync(selection, null, null, false, null, null);
                }

                // The shown filter text becomes the selection name. It is null after the
                // detail-grid reset above.
                grid.SetFilterText(selection);
                grid.UpdateFilterDisplay();
            }

            private async System.Threading.Tasks.Task ApplyToDetailViewAsync(string selection)
            {
                // The layout host stored in defaultState for the current design is removed in both
                // the reset branch and the named-filter branch.
                DesktopLayoutHost layoutHost = FindLayoutHost(defaultState, Parent.DesignName);
                if (layoutHost != null)
                    defaultState.Remove(layoutHost);

                // The reset path asks no save question and does not end the edit; it only clears
                // NewRecordFilter when in Edit mode.
                if (selection == string.Empty)
                {
                    IObjectDesignSetting setting = await Parent.Connector.GetDatabaseObjectDesignSetting(Parent.DesignName, true, false, NameLookup.Get(91126));
                    string design = setting.Configuration;
                    Parent.ActiveDetailViewEx.ReloadLayout();
                    if (Parent.ActiveDetailViewEx.EditMode == eDataSetEditMode.Edit)
                        Parent.ActiveDetailViewEx.NewRecordFilter = string.Empty;

                    await Parent.ActiveDetailViewEx.LoadDesignAsync(Parent.ActiveDetailViewEx.DesignKey, design, true);
                    Parent.ActiveDetailViewEx.FilterName = string.Empty;
                    await Parent.ActiveDetailViewEx.RefreshAsync();
                    // Records the design's current record in designHistory after the refresh.
                    Parent.designHistory.Update(Parent.DesignName, Parent.ActiveDetailViewEx.CurrentRecord);
                    return;
                }

                eDataSetEditMode editMode = Parent.ActiveDetailViewEx.EditMode;
                // Cancel aborts, Yes saves and aborts if saving fails, and No goes on and discards
                // the edit through EndEditAsync.
                if (editMode == eDataSetEditMode.AddNew || editMode == eDataSetEditMode.Edit)
                {
                    MessageBoxResult answer = DialogHelper.ShowQuestion(DialogHelper.SaveChangesQuestion);
                    if (answer == MessageBoxResult.Cancel)
                        return;

                    if (answer == MessageBoxResult.Yes && !await Parent.ActiveDetailViewEx.SaveAsync(false))
                        return;
                }

                await Parent.ActiveDetailViewEx.EndEditAsync(true);
                Parent.ActiveDetailViewEx.ReloadLayout();

                // With no setting object for this table and name, SettingGuid and the design
                // passed on are both null.
                SettingObjectModel settingObject = await Parent.Connector.LoadSettingObjectAsync(Parent.ActiveDetailViewEx.Definition.TableName, selection);
                Parent.ActiveDetailViewEx.SettingGuid = settingObject != null ? settingObject.SettingGuid : null;
                await Parent.ActiveDetailViewEx.LoadDesignAsync(Parent.ActiveDetailViewEx.DesignKey, settingObject != null ? settingObject.Design : null, false);
                Parent.ActiveDetailViewEx.IsFiltered = true;
                Parent.ActiveDetailViewEx.FilterName = selection;
                await Parent.ActiveDetailViewEx.RefreshAsync();
                Parent.ActiveDetailViewEx.UpdateToolbar(true, false);
            }
        }
    }
}
