using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Threading.Tasks;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using System.Diagnostics;
using Common.Logging;
using Velrinex.Client.Windows.Controls.Desktop;
using System.Windows.Threading;
using Velrinex.Client.Common.Localization;
using System.Windows.Interop;
using Velrinex.Client.Common.Utils;
using System.Timers;
using Velrinex.Client.Windows.Helpers;
using VelrinexDesktop = Velrinex.Client.Windows.Controls.VelrinexDesktop;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaktionslogik für MainWindowV2.xaml
    /// </summary>
    public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
    {
        async public Task<DevExpress.Xpf.Docking.DocumentPanel> ShowControl(bool allowHide, bool bShowMenu, DocumentGroup documentGroup = null, bool activateTab = true)
        {
            DocumentDragState dragState = new DocumentDragState();
            dragState.OwnerWindow = this;
            dragState.IsClosable = allowHide;
            dragState.IsDocked = bShowMenu;
            dragState.TargetGroup = documentGroup;
            dragState.IsFloating = activateTab;

            try
            {
                // Panel starts as null here, so whatever CreateDesktopOnTab and the return see comes only
                // from ConfigureTabHeaders.
                dragState.Panel = null;
                // Invoke blocks until ConfigureTabHeaders has run on the UI thread at Render
                // priority, so dragState.Panel is read below only after that call finishes.
                this.Dispatcher.Invoke(new Action(dragState.ConfigureTabHeaders), DispatcherPriority.Render);
                this.activeDesktop = this.CreateDesktopOnTab(dragState.Panel, dragState.IsDocked);
                return dragState.Panel;
            }
            catch (NoNetworkAvailableException no)
            {
                VelrinexMessageBox.Show(this, StringResources.GetString(18700, StringResources.Slot1), no, StringResources.GetString(18672, StringResources.Slot1));
                // The error is shown first, then the session is closed out because the network is
                // unavailable.
                await this.Logoff(true);
            }
            catch (Exception e)
            {
                VelrinexMessageBox.Show(this, StringResources.GetString(18610, StringResources.Slot1), e, StringResources.GetString(18672, StringResources.Slot1));
                // Other failures get a second, larger dialog that includes the exception message
                // and stack trace.
                VelrinexMessageBox.Show(String.Format(Properties.Resources.UnexpectedError, e.Message, e.StackTrace), DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
            // Both error paths end here, so callers get null instead of a panel and must check for
            // it.
            return null;
        }

        private async Task ShowDockLayoutStart(bool allowHide)
        {
            this.dockControl = new DockControl();

            // Handlers are attached before the first ShowControl call, so panels it opens already
            // raise closing, docking and activation events to this window.
            this.dockControl.DockLayoutManager.DockItemClosing += this.DockingManager_OnDockItemClosing;
            this.dockControl.DockLayoutManager.DockOperationStarting += this.OnStartingDockDragAction;
            this.dockControl.DockLayoutManager.DockItemActivated += this.OnDockItemActivated;
            DevExpress.Xpf.Core.ThemeManager.SetTheme(this.dockControl.DockLayoutManager, DevExpress.Xpf.Core.Theme.FindTheme(StringResources.GetString(404, StringResources.Slot1)));

            // The first panel is the start desktop with the menu (bShowMenu true, so its tab is
            // locked), as the other version's CreateUi opens it; in no given group, with
            // activateTab true.
            await this.ShowControl(allowHide, true, null, true);
        }

        /// <summary>
        /// Activations of items other than document panels are ignored; the activated panel's
        /// desktop becomes the active desktop (null when the panel holds something else).
        /// </summary>
        private void OnDockItemActivated(object sender, DevExpress.Xpf.Docking.Base.DockItemActivatedEventArgs e)
        {
            if (e.Item is DocumentPanel panel)
            {
                this.ActiveDesktop = panel.Content as VelrinexDesktop;
            }
        }

        /// <summary>
        /// What ShowControl hands to the UI thread: the new tab's settings and, once
        /// ConfigureTabHeaders has run there, the tab the dock control made for them.
        /// </summary>
        private sealed class DocumentDragState
        {
            public MainWindowV2 OwnerWindow;

            public bool IsClosable;

            public bool IsDocked;

            public DocumentGroup TargetGroup;

            public bool IsFloating;

            public DocumentPanel Panel;

            /// <summary>
            /// Adds the tab to the target group (the documents group when none is given); a closable
            /// tab without the menu gets the tab menu, and the tab is activated when asked.
            /// </summary>
            public void ConfigureTabHeaders()
            {
                Panel = OwnerWindow.dockControl.CreateNewTab(IsClosable, IsDocked, TargetGroup, IsFloating);
            }
        }
    }
}
