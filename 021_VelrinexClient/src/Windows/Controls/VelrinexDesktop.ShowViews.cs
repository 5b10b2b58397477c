/*
 * Holds the desktop's asynchronous show entry points, the hook-up of detail views, and the rule
 * for when the refresh buttons appear. Several overloads only forward to a fuller overload, and
 * others do their work inside Task.Run. The dashboard entry point hands off to the main window. A
 * detail view is linked to the desktop by storing it as CurrentDetailView and subscribing five
 * handlers. Its selection and active-control events then recompute the refresh button visibility
 * from MainContent, ActiveGrid and CurrentDetailView, which all of those methods read as shared
 * state.
 */
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.AdminSettings;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Version_2.UserSettings;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using UserControl = System.Windows.Controls.UserControl;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Only waits half a second; because the handler is async void, whoever raises the event
        /// does not wait for that delay.
        /// </summary>
        private async void MyGrid_CloseMe(object sender, EventArgs e)
        {
            await Task.Delay(500);
        }

        // ### Methods

        /// <summary>
        /// Shows the object search.
        /// </summary>
        public async Task<DesktopMenu> ShowObjectSearch()
        {
            // Reads the DesktopMenu property on a thread-pool thread and hands it back through the
            // task.
            return await Task.Run(() =>
            {
                return DesktopMenu;
            });
        }

        public async Task<Tuple<DesktopMenu, bool>> ShowObjectSearchAsync()
        {
            // Pairs the current DesktopMenu with true in an already-completed task, without
            // leaving the calling thread.
            return Tuple.Create<DesktopMenu, bool>(DesktopMenu, true);
        }

        /// <summary>
        /// Shows the boxes.
        /// </summary>
        public async Task<VelrinexBoxes> ShowBoxes()
        {
            return await Task.Run<VelrinexBoxes>(() =>
            {
                return (VelrinexBoxes)null;
            });
        }

        /// <summary>
        /// Shows the dashboard.
        /// </summary>
        public async Task ShowDashboard()
        {
            await Task.Run(async () =>
            {
                await Task.Run(async () =>
                {
                    // With no MainWindow the panel is null and the lambda returns early; otherwise
                    // the main window builds the dashboard control with this desktop passed as its
                    // owner.
                    VelrinexDashboard dashboardPanel = this.MainWindow == null ? null : await this.MainWindow.ShowDashboardControl(this);
                    if (null == dashboardPanel) return;
                });
            });
        }

        /// <summary>
        /// Shows the LLViewer.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="selectedGuids">The selected guids.</param>
        public async Task<VelrinexLLViewer> ShowLLViewer(string fileName, string objectName, List<string> selectedGuids, List<UniqueFieldValues> listUniqueFieldValues)
        {
            return await Task.Run<VelrinexLLViewer>(() =>
            {
                return (VelrinexLLViewer)null;
            });
        }

        /// <summary>
        /// Shows user account settings.
        /// </summary>
        public async Task<UserAccountSettingsControl> ShowUserAccountSettings(string userName = null, bool verifyOldPassword = true, string userId = null)
        {
            return await Task.Run<UserAccountSettingsControl>(() =>
            {
                return (UserAccountSettingsControl)null;
            });
        }

        /// <summary>
        /// Shows the user mapping UI.
        /// </summary>
        public async Task ShowUserMappingUI(ActiveDirectorySettings adSettings)
        {
            // Forwards the Active Directory settings unchanged to the server-settings user-mapping
            // screen and completes when that call completes.
            await OpenServerSettingsAdUserMapping(adSettings);
        }

        /// <summary>
        /// Shows the user control.
        /// </summary>
        [UsedByPlugins]
        public async Task<IPluginObject> ShowUserControl(IPluginObject userControl, string caption)
        {
            // Forwards with disableCache set to false, so the plugin-facing overload always takes
            // the default caching path.
            return await ShowUserControl(userControl, caption, false);
        }
        /// <summary>
        /// Shows the user control.
        /// </summary>
        public async Task<IPluginObject> ShowUserControl(IPluginObject userControl, string caption, bool disableCache)
        {
            return await Task.Run<IPluginObject>(() =>
            {
                return (IPluginObject)null;
            });
        }

        /// <summary>
        /// Shows the detail. Must be removed after all plugins updated.
        /// </summary>
        /// <param name="object">The object.</param>
        [Obsolete(), UsedByPlugins]
        public async Task<object> ShowDetail(VelrinexObject @object, object myDetailView)
        {
            // Overload resolution picks the one-argument ShowDetail, so the myDetailView argument
            // takes no part; the call then runs the chain one-argument, two-argument,
            // three-argument.
            return await ShowDetail(@object);
        }

        /// <summary>
        /// Shows the detail.
        /// </summary>
        /// <param name="object">The object.</param>
        public async Task<object> ShowDetail(VelrinexObject @object)
        {
            // Binds to the (VelrinexObject, bool) overload rather than the three-parameter one,
            // because C# prefers a candidate that needs no default parameter filled in, and bool
            // to bool beats bool to object.
            return await ShowDetail(@object, false);
        }

        /// <summary>
        /// Shows the detail.
        /// </summary>
        /// <param name="object">The object.</param>
        /// <param name="isEmbedded">if set to <c>true</c> [is embedded].</param>
        public async Task<object> ShowDetail(VelrinexObject @object, bool isEmbedded = false)
        {
            // Ends the forwarding chain in the overload that also takes a design, passing no
            // design.
            return await ShowDetail(@object, false, null);
        }
        /// <summary>
        /// Shows the detail.
        /// </summary>
        /// <param name="object">The object.</param>
        /// <param name="isEmbedded">if set to <c>true</c> [is embedded].</param>
        /// <param name="design">The design.</param>
        public async Task<object> ShowDetail(VelrinexObject @object, bool isEmbedded = false, SettingObjectModel design = null)
        {
            return await Task.Run<object>(() =>
            {
                return (object)null;
            });
        }

        public async Task<VelrinexDetailViewEx> ShowDetail(string objectName, string caption, string guid, string parentGuid, string parentGuidFieldName, string settingName)
        {
            return await Task.Run<VelrinexDetailViewEx>(() =>
            {
                return (VelrinexDetailViewEx)null;
            });
        }

        public async Task<object> ShowDetail(VelrinexObject @object, string parentGuid, string parentGuidFieldName, object sender, bool isEmbedded = false, SettingObjectModel design = null, bool forceCreateNew = false)
        {
            return await Task.Run<object>(() =>
            {
                return (object)null;
            });
        }

        public async Task<VelrinexDetailViewEx> ShowDetailEx(VelrinexObject @object, string parentGuid, string parentGuidFieldName, object sender, string currentSetting, bool isEmbedded = false, SettingObjectModel selectedDesign = null, bool forceCreateNew = false)
        {
            return await Task.Run<VelrinexDetailViewEx>(() =>
            {
                return (VelrinexDetailViewEx)null;
            });
        }

        private VelrinexDetailViewEx CreateDetailView(VelrinexObject @object)
        {
            // The view is built from this desktop, the shared Connector, the object's Name and
            // GUID, and the current DesktopMenu; a null @object throws here.
            VelrinexDetailViewEx detailView = new VelrinexDetailViewEx(this, Connector, @object.Name, @object.GUID, DesktopMenu);
            // The tab text comes from the object's Caption, not its Name.
            detailView.TabCaption = @object.Caption;

            return detailView;
        }

        private void WireDetailViewEvents(VelrinexDetailViewEx detailView)
        {
            // Stored before subscribing, so UpdateRefreshButtonVisibility sees this view as soon
            // as any of its events fire.
            CurrentDetailView = detailView;
            // connect events
            detailView.CloseMe += MyDetailView_CloseMe;
            // Each call adds another subscription, so wiring the same view twice makes every
            // handler run twice per event.
            detailView.CloseThis += HandleUnloadAsync;
            detailView.SelectionChanged += OnDetailViewSelectionChanged;
            detailView.ShowDetailView += MyDetailView_ShowDetailView;
            detailView.ActiveControlChanged += MyDetailView_ActiveControlChanged;
        }

        private void WireDetailViewEventsSimple(VelrinexDetailViewEx detailView)
        {
            // disconnect events
            detailView.CloseMe -= MyDetailView_CloseMe;
            // Removes the same five handlers added by WireDetailViewEvents; removing one that was
            // never added is a no-op in C#, and CurrentDetailView is left as it is.
            detailView.CloseThis -= HandleUnloadAsync;
            detailView.SelectionChanged -= OnDetailViewSelectionChanged;
            detailView.ShowDetailView -= MyDetailView_ShowDetailView;
            detailView.ActiveControlChanged -= MyDetailView_ActiveControlChanged;
        }

        private void OnDetailViewSelectionChanged(object sender, VelrinexDetailViewEx.CSelectedControls e)
        {
            // Selection changes can change a grid's or view's CanRefresh, so visibility is
            // recomputed on every change.
            UpdateRefreshButtonVisibility();
        }

        private void UpdateRefreshButtonVisibility()
        {
            // Both casts yield null when MainContent is another type, which the null checks below
            // rely on; a null MainContent leaves every check false.
            VelrinexDetailViewEx detailView = MainContent as VelrinexDetailViewEx;
            VelrinexGrid grid = MainContent as VelrinexGrid;
            // The flag starts false and each check below can only set it, so the button shows when
            // any one condition holds.
            bool showRefresh = false;

            if (MainContent is VelrinexCalendarV2.CalendarV2 || MainContent is VelrinexDashboard)
            {
                showRefresh = true;
            }

            // Because the later type check also sets the flag for every detail view, a detail view
            // as MainContent shows the button whatever its CanRefresh says; for a grid, CanRefresh
            // does decide.
            if (MainContent is VelrinexHierarchicalObjectManagement.Controls.HierarchicalObjectManager
                || (null != detailView && detailView.CanRefresh)
                || (null != grid && grid.CanRefresh))
            {
                showRefresh = true;
            }

            // Any active grid counts except a report grid; for example, a Report grid alone leaves
            // the flag false.
            if (null != ActiveGrid && ActiveGrid.GridType != GridType.Report)
            {
                showRefresh = true;
            }

            // Copied to a local so the null check and the Content read use the same instance.
            VelrinexDetailViewEx currentDetailView = CurrentDetailView;
            object content = null != currentDetailView ? currentDetailView.Content : null;
            // Covers a grid hosted inside the current detail view even when MainContent itself is
            // something else.
            if (content is VelrinexGrid)
            {
                showRefresh = true;
            }

            if (MainContent is VelrinexDashboardOld)
            {
                showRefresh = true;
            }

            if (MainContent is PivotGrid.PivotGrid)
            {
                showRefresh = true;
            }

            if (MainContent is VelrinexDetailViewEx)
            {
                showRefresh = true;
            }

            // Collapsed rather than Hidden, so the hidden button takes no layout space.
            ButtonRefresh.Visibility = showRefresh ? Visibility.Visible : Visibility.Collapsed;
            // The second button always mirrors the first, whatever its own state was before.
            ButtonRefreshV2.Visibility = ButtonRefresh.Visibility;
        }

        private async void MyDetailView_ActiveControlChanged(object sender, EventArgs e)
        {
            try
            {
                // Menu visibility is updated before the refresh buttons; if it throws, the refresh
                // update is skipped.
                UpdateMenuVisibility();

                UpdateRefreshButtonVisibility();
            }
            catch { }
        }
    }
}
