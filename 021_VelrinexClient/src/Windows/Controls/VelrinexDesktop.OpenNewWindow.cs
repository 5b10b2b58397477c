/*
 * Swaps the desktop's shown element between a detail view and a list grid, carrying the selected
 * row across. For a new detail view, a dirty old detail view's row is reselected in the parent
 * grid, and the last breadcrumb entry decides whether the row tag is kept and the detail reloaded.
 * Otherwise a saved old detail view's row is reselected in the new grid, the menu is filled
 * whenever records exist, the plugins are started once, filters may be refreshed, and focus
 * returns to the search box. ReloadData routes a reload through SearchAndOpenObjectAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Types;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Client.Common.PluginAttribute;
using System.Windows;
using Velrinex.Client.Common.Logging;
using Common.Logging;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Json;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, Windows.Basics.ISpinningWheelContainer
    {
        private async Task ReloadData(object selectRowTag = null, string objectName = null, cFilter filter = null, string filterText = null, bool multiSelect = false)
        {
            // Forwards every argument unchanged and adds a fixed true as the last argument.
            await SearchAndOpenObjectAsync(selectRowTag, objectName, filter, filterText, multiSelect, true);
        }

        private async Task OpenNewWindow(UIElement uiElement, UIElement newElement, bool refreshNewElement, bool reloadFilters = false)
        {
            this.Log("", null, "");

            VelrinexDetailViewEx oldDetailView = uiElement as VelrinexDetailViewEx;
            VelrinexDetailViewEx newDetailView = newElement as VelrinexDetailViewEx;
            // Detail path: only runs when the new element is a VelrinexDetailViewEx; an old
            // element of any other type leaves oldDetailView null.
            if (newDetailView != null)
            {
                VelrinexGrid parentGrid = newDetailView.ParentGrid;
                // The parent grid is only consulted when the old element was itself a detail view
                // with unsaved edits; its row is reselected and the changed flag cleared so the
                // grid and the old view agree.
                if (parentGrid != null && oldDetailView != null && oldDetailView.IsDirty)
                {
                    parentGrid.SelectRow(oldDetailView.RowTag);
                    oldDetailView.SetRowChanged(false);
                }

                TagDetailViewModel lastDetail = null;
                if (this.BreadCrumb.TagList.Count > 0)
                    lastDetail = this.BreadCrumb.TagList.Last() as TagDetailViewModel;

                bool keepTag = false;
                if (lastDetail != null)
                {
                    string tag = lastDetail.StoredGuid;
                    // Example: StoredGuid "A" and RowTag "A" gives keepTag true and forces a
                    // refresh even if the caller passed false; an empty StoredGuid never matches.
                    if (!string.IsNullOrEmpty(tag) && tag == newDetailView.RowTag)
                    {
                        newDetailView.SetRowTag(tag);
                        keepTag = true;
                        refreshNewElement = true;
                    }
                }

                await newDetailView.LoadDetail(refreshNewElement, keepTag);
            }
            else
            {
                VelrinexGrid grid = newElement as VelrinexGrid;
                // On the grid path the old view's saved state, not its dirty state, decides
                // whether its row is reselected.
                if (grid != null && oldDetailView != null && oldDetailView.IsSaved)
                {
                    grid.SelectRow(oldDetailView.RowTag);
                    oldDetailView.SetRowChanged(false);
                }

                // CurrentTable falls back to an empty table, so with no active grid this block is
                // skipped.
                if (this.CurrentTable.Rows.Count > 0)
                {
                    DesktopMenu desktop_menu = this.DesktopMenu;
                    if (desktop_menu != null)
                        desktop_menu.FillMenu(this.CurrentTable.Rows, false);

                    // StartApplications checks isInitialized before its first await, so the flag
                    // must be set after this call or the plugin event would never fire.
                    this.StartApplications();
                    this.isInitialized = true;
                    this.ValidateForm();
                }

                // Filters are reloaded only when something other than the XPS viewer was shown
                // before, the new element is a grid, and the caller asked for it.
                bool isEmptyOrViewer = uiElement is VelrinexXPSViewer || uiElement == null;
                if (!isEmptyOrViewer && grid != null && reloadFilters)
                    await grid.RefreshAsync(false, true);

                this.TextBoxSearchV2.Focus();
            }

            this.Log("", null, "");
        }

        /// <summary>
        /// The records of the list the desktop shows (the active grid's data table); an empty
        /// table while no list is shown.
        /// </summary>
        private IDataTable CurrentTable => ActiveGrid?.ConnectorDataTable?.Table ?? new Velrinex.Client.Windows.DataLayer.DataTableDesktop();

        /// <summary>
        /// Tells the plugins that the desktop has started (AfterStartApplication), once: the first
        /// time it shows records. A failing plugin is logged, not shown.
        /// </summary>
        private async void StartApplications()
        {
            // Later calls return here, so AfterStartApplication is raised at most once per
            // desktop.
            if (this.isInitialized)
                return;

            try
            {
                // Being async void, any exception not caught here would not reach the caller, so
                // it is logged instead.
                await this.Connector.DoPluginEvent(this, null, PluginEventsNamesBase.AfterStartApplication);
            }
            catch (Exception ex)
            {
                this.LogException(ex, category: "Desktop");
            }
        }

        /// <summary>
        /// Lays the desktop out again, so the menu filled before shows at once.
        /// </summary>
        private void ValidateForm()
        {
            this.UpdateLayout();
        }
    }
}
