/*
 * Hosts a tile layout view model inside a desktop and keeps the desktop's spinner, refresh button
 * and search box in step with it. The constructor sets Desktop and Connector, builds the layout
 * (whose change callback attaches refresh handlers), then gives the same layout to the settings
 * bar view model. Filter text flows from the FilterText property into the desktop search box and
 * the desktop menu filter. Edit mode is toggled by StartEditMode, which saves the current layout
 * in _savedTileLayout, and by the close button, which restores it. Activation and deactivation
 * publish auto-refresh state and the layout to DashboardSettings.Current.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xaml;
using Velrinex.Client.Common.Dashboard.Editor;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDashboard : UserControl, IPluginObject, IPluginObjectBase, IDesktopUserControlV2,
        IDisposable, IDesktopUserControlWithSettings
    {
        /// <summary>
        /// Defaults to null; the constructor sets it before building the layout, which copies
        /// Connector into its own Connector.
        /// </summary>
        public static readonly DependencyProperty ConnectorProperty =
            DependencyProperty.Register(nameof(Connector), typeof(IServerConnector), typeof(VelrinexDashboard),
                new PropertyMetadata(null));

        private static readonly DependencyProperty
            DashboardSettingsBarViewModelProperty =
                DependencyProperty.Register(nameof(DashboardSettingsBarViewModel), typeof(DashboardSettingsBarViewModel),
                    typeof(VelrinexDashboard),
                    new PropertyMetadata(null));

        /// <summary>
        /// The callback is an async lambda in a void-returning delegate, so SetValue returns before
        /// the menu filtering awaited inside FilterTextPropertyChanged completes.
        /// </summary>
        private static readonly DependencyProperty FilterTextProperty =
            DependencyProperty.Register(nameof(FilterText), typeof(string), typeof(VelrinexDashboard),
                new PropertyMetadata(null, async (d, e) =>
                {
                    if (d is VelrinexDashboard control)
                        await control.FilterTextPropertyChanged(e);
                }));

        /// <summary>
        /// Every change of this property runs ActualTileLayoutChanged, which moves refresh
        /// subscriptions from the old layout to the new one.
        /// </summary>
        private static readonly DependencyProperty ActualTileLayoutProperty =
            DependencyProperty.Register(nameof(ActualTileLayout), typeof(TileLayoutControlViewModel),
                typeof(VelrinexDashboard), new PropertyMetadata(null, (d, e) =>
                {
                    if (d is VelrinexDashboard control)
                        control.ActualTileLayoutChanged(e);
                }));

        private static readonly DependencyProperty DesktopProperty =
            DependencyProperty.Register(nameof(Desktop), typeof(VelrinexDesktop), typeof(VelrinexDashboard),
                new PropertyMetadata(null));

        /// <summary>
        /// Set only by StartEditMode and read back by the close button handler to restore the
        /// layout that was shown before editing.
        /// </summary>
        private TileLayoutControlViewModel _savedTileLayout;

        public DashboardSettingsBarViewModel DashboardSettingsBarViewModel
        {
            get => (DashboardSettingsBarViewModel)GetValue(DashboardSettingsBarViewModelProperty);
            set => SetValue(DashboardSettingsBarViewModelProperty, value);
        }

        public string FilterText
        {
            get => (string)GetValue(FilterTextProperty);
            set => SetValue(FilterTextProperty, value);
        }

        public TileLayoutControlViewModel ActualTileLayout
        {
            get => (TileLayoutControlViewModel)GetValue(ActualTileLayoutProperty);
            set => SetValue(ActualTileLayoutProperty, value);
        }

        /// <summary>
        /// Read from local settings on every get; these are plain properties, so this control
        /// raises no change notification for them.
        /// </summary>
        public double ScaleX => LocalSettings.Instance.Settings.ScaleX;

        public double ScaleY => LocalSettings.Instance.Settings.ScaleY;

        public bool GridSettingsVisible
        {
            get => (bool)GetValue(GridSettingsVisibleProperty);
            set => SetValue(GridSettingsVisibleProperty, value);
        }


        public VelrinexDashboard(VelrinexDesktop desktop, IServerConnector connector)
        {
            // Desktop has to be set before ActualTileLayout is assigned below, because the
            // ActualTileLayout change callback subscribes to Desktop.RefreshButtonClicked as soon as the
            // new layout arrives.
            Desktop = desktop;
            Connector = connector;
            InitializeComponent();

            // OldValue is null on this first assignment, so ActualTileLayoutChanged only runs its
            // subscribe branch.
            ActualTileLayout = new TileLayoutControlViewModel
            {
                Connector = Connector,
                ParentObject = Desktop,
                LayerSpace = LocalSettings.Instance.Settings.LayerSpace,
                ItemSpace = LocalSettings.Instance.Settings.ItemSpace
            };

            // The settings bar receives the same layout instance that the dashboard displays, so
            // changes made through the bar act on the visible layout.
            DashboardSettingsBarViewModel = new DashboardSettingsBarViewModel
            {
                Connector = connector,
                ParentObject = desktop,
                ActualTileLayoutViewModel = ActualTileLayout
            };
            DashboardSettingsBarViewModel.OpenSettings += VelrinexDashboardSettingsBarOnOpenSettings;
            // Bindings inside LayoutGrid resolve against this control's properties, such as
            // ActualTileLayout and GridSettingsVisible.
            LayoutGrid.DataContext = this;
        }

        public IServerConnector Connector
        {
            get => (IServerConnector)GetValue(ConnectorProperty);
            set => SetValue(ConnectorProperty, value);
        }

        /// <summary>
        /// Returns false when no layout is set instead of throwing.
        /// </summary>
        public bool DashboardCanGoBack()
        {
            if (ActualTileLayout is null)
                return false;

            return ActualTileLayout.CanGoBack();
        }

        public async Task DashboardGoBack()
        {
            if (ActualTileLayout is null)
                return;

            await ActualTileLayout.GoBack();
        }

        public bool IsCloseable { get => true; }

        private bool _default = false;

        public bool Default
        {
            get => _default;
            set => _default = value;
        }


        /// <summary>
        /// Dispose detaches the desktop and layout refresh handlers and drops the Events reference.
        /// </summary>
        public void Dispose()
        {
            Desktop.RefreshButtonClicked -= ActualTileLayoutRefresh;
            // Removes the same handlers that ActualTileLayoutChanged added; removing a handler
            // that is not attached has no effect.
            if (ActualTileLayout != null)
            {
                ActualTileLayout.RefreshStarted -= TileLayoutRefreshStarted;
                ActualTileLayout.RefreshFinished -= TileLayoutRefreshFinished;
            }
            Events = null;
        }

        public IEvents Events { get; set; }

        public VelrinexDesktop Desktop
        {
            get => (VelrinexDesktop)GetValue(DesktopProperty);
            set => SetValue(DesktopProperty, value);
        }

        private void ActualTileLayoutChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching the old layout stops a replaced layout from still starting or stopping the
            // desktop spinner.
            if (e.OldValue is TileLayoutControlViewModel oldTileLayout)
            {
                // Desktop removal is paired with the addition below, so one handler stays attached
                // across swaps: layout A adds it once, then swapping to B removes it and adds it
                // again.
                Desktop.RefreshButtonClicked -= ActualTileLayoutRefresh;
                oldTileLayout.RefreshStarted -= TileLayoutRefreshStarted;
                oldTileLayout.RefreshFinished -= TileLayoutRefreshFinished;
            }

            // ActualTileLayout already holds e.NewValue here, so handlers go onto the new layout.
            if (e.NewValue is TileLayoutControlViewModel)
            {
                Desktop.RefreshButtonClicked += ActualTileLayoutRefresh;
                ActualTileLayout.RefreshStarted += TileLayoutRefreshStarted;
                ActualTileLayout.RefreshFinished += TileLayoutRefreshFinished;
            }
        }

        private async void ActualTileLayoutRefresh(object sender, RoutedEventArgs e)
        {
            try
            {
                this.LogDebug("", null, "");
                var stopWatch = new Stopwatch();
                // Snapshot of the global call counter; subtracting it after the refresh gives the
                // calls made during it, e.g. 40 before and 46 after gives 6.
                int serverCalls = ServerConnector.serverCalls;
                stopWatch.Start();
                Desktop.StartSpinningWheel();

                // Holding either Ctrl key asks the layout for a forced reload through
                // ReloadTilesAsync(true). Otherwise the default refresh runs.
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    await ActualTileLayout.ReloadTilesAsync(true);
                else
                    await ActualTileLayout.Refresh();

                stopWatch.Stop();
                serverCalls = ServerConnector.serverCalls - serverCalls;
                // Count and milliseconds are joined with no separator, so 6 calls in 120 ms log as
                // "6120".
                this.LogInfo($"{serverCalls}{stopWatch.ElapsedMilliseconds}", null, "");
            }
            catch (Exception exception)
            {
                typeof(VelrinexDashboard).LogError(exception, "");
                // Rethrows after logging; because the handler is async void, the exception is
                // raised on the dispatcher's synchronization context.
                throw;
            }
            finally
            {
                // The spinning wheel is stopped in finally, so it goes away after both a successful
                // and a failed refresh.
                Desktop.StopSpinningWheel();
            }
        }

        /// <summary>
        /// Refreshes the layout starts on its own show the same spinner as refreshes started from
        /// the desktop button.
        /// </summary>
        private void TileLayoutRefreshStarted(object sender, RoutedEventArgs e)
        {
            Desktop.StartSpinningWheel();
        }

        private void TileLayoutRefreshFinished(object sender, RoutedEventArgs e)
        {
            Desktop.StopSpinningWheel();
        }

        private async Task FilterTextPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null value clears the search box; equal text is not reassigned, so the box sees no
            // redundant text change when it was the source.
            if (e.NewValue == null)
                Desktop.TextBoxSearchV2.Text = null;
            else if (e.NewValue.ToString() != Desktop.TextBoxSearchV2.Text)
                Desktop.TextBoxSearchV2.Text = e.NewValue.ToString();

            await FilterTextChanged(e.NewValue as string);
        }

        private async Task FilterTextChanged(string filterText)
        {
            // Null or empty text returns here, so clearing the filter does not call FilterAsync on
            // the desktop menu.
            if (string.IsNullOrEmpty(filterText))
                return;

            var desktopMenu = await Desktop.GetDesktopMenu();
            await desktopMenu.FilterAsync(filterText, false);
        }

        /// <summary>
        /// Leaves edit mode: resets the settings bar, clears Default and reassigns the layout saved
        /// by StartEditMode, which runs the change callback before the edit flags are turned off.
        /// </summary>
        private void ButtonCloseMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            VelrinexDashboardSettingsBar.ViewModel.Reset();
            Default = false;
            ActualTileLayout = _savedTileLayout;
            ActualTileLayout.IsEditMode = false;
            ActualTileLayout.DesignMode = false;
        }

        private void ButtonCloseMouseEnter(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void ButtonCloseMouseLeave(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Explicit interface member that only shows the settings grid and finishes synchronously.
        /// </summary>
        Task IDesktopUserControlWithSettings.ShowSettings()
        {
            SetValue(GridSettingsVisibleProperty, true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Declared after its first use; static initializers all finish before any instance exists,
        /// so the constructor and handlers see it registered.
        /// </summary>
        private static readonly DependencyProperty GridSettingsVisibleProperty = DependencyProperty.Register(
            nameof(GridSettingsVisible), typeof(bool), typeof(VelrinexDashboard), new PropertyMetadata(default(bool)));

        /// <summary>
        /// Enters edit mode; resetting the settings bar is optional so a caller can keep the bar's
        /// current state.
        /// </summary>
        private void StartEditMode(bool resetSettingsBar = true)
        {
            if (resetSettingsBar)
                VelrinexDashboardSettingsBar.ViewModel.Reset();

            // Captured before the edit flags change, so the close button restores this same
            // instance.
            _savedTileLayout = ActualTileLayout;
            Default = true;
            ActualTileLayout.IsEditMode = true;
            ActualTileLayout.DesignMode = true;
        }

        private void SettingsGridSplitterMouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.SizeWE;
        }

        /// <summary>
        /// Sets Arrow explicitly, whereas the close button's leave handler clears the override with
        /// null.
        /// </summary>
        private void SettingsGridSplitterMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Forwards to the layout and does nothing when none is set; DisableAutoRefresh follows the
        /// same pattern.
        /// </summary>
        public void EnableAutoRefresh()
        {
            if (ActualTileLayout is null)
                return;

            ActualTileLayout.EnableAutoRefresh();
        }

        public void DisableAutoRefresh()
        {
            if (ActualTileLayout is null)
                return;

            ActualTileLayout.DisableAutoRefresh();
        }

        /// <summary>
        /// Init, DoEvent and Focus are empty interface members; DoEvent returns an already
        /// completed task.
        /// </summary>
        public void Init(IServerConnector connector)
        {
        }

        public Task DoEvent(IEvent @event)
        {
            return Task.CompletedTask;
        }

        public void Focus()
        {
        }

        /// <summary>
        /// Publishes auto-refresh and the current layout before the null check, so
        /// DashboardSettings.Current.TileLayout can become null while Activate is skipped.
        /// </summary>
        public async Task OnDashboardActivated()
        {
            DashboardSettings.Current.AutoRefresh = true;
            DashboardSettings.Current.TileLayout = ActualTileLayout;

            if (ActualTileLayout is null)
                return;

            await ActualTileLayout.Activate();
        }

        /// <summary>
        /// Only turns auto-refresh off; the layout stored in DashboardSettings.Current is left in
        /// place.
        /// </summary>
        public void OnDashboardDeactivated()
        {
            DashboardSettings.Current.AutoRefresh = false;
        }

        /// <summary>
        /// Runs when the settings bar raises OpenSettings and hides the settings grid by setting
        /// GridSettingsVisible to false.
        /// </summary>
        private void VelrinexDashboardSettingsBarOnOpenSettings(object sender, RoutedEventArgs e)
        {
            this.LogDebug("", null, "");
            GridSettingsVisible = false;
            this.LogDebug("", null, "");
        }

        /// <summary>
        /// Adds nothing to the base behavior; change callbacks registered in the property metadata
        /// still run.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }
    }
}
