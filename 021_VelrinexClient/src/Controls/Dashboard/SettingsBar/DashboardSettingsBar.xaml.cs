/*
 * Code-behind for a dashboard settings bar that passes changes from its background picture
 * settings to the view model held in its DataContext. A static constructor sets a DevExpress grid
 * option once, before the first instance. Each handler reads the view model, does nothing when
 * there is none, and otherwise calls one refresh method on it.
 */
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;


namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    /// <summary>
    ///     Interaction logic for DashboardSettingsBar.xaml
    /// </summary>
    public partial class DashboardSettingsBar : UserControl
    {
        /// <summary>
        /// Runs once per application domain; AllowInfiniteGridSize is a static DevExpress flag, so
        /// turning it on here applies to every DevExpress grid in the process, not only this
        /// control.
        /// </summary>
        static DashboardSettingsBar()
        {
            DataControlBase.AllowInfiniteGridSize = true;
        }
        
        
        /// <summary>
        /// Yields null when the DataContext is unset or of another type, so each handler checks the
        /// result before calling it.
        /// </summary>
        public Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars.DashboardSettingsBarViewModel ViewModel
        {
            get { return DataContext as Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars.DashboardSettingsBarViewModel; }
        }

        #region Handlers

        /// <summary>
        /// Asks the view model to recompute the tab width after the background picture settings
        /// report a width change.
        /// </summary>
        private void BackgroundPictureSettingsTabWidthChanged(object sender, RoutedEventArgs e)
        {
            Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars.DashboardSettingsBarViewModel vm = this.ViewModel;

            if (vm == null)
            {
                return;
            }

            vm.RefreshTabWidth();
        }

        /// <summary>
        /// Asks the view model to reload the background picture after the settings raise a
        /// background change.
        /// </summary>
        private void BackgroundPictureSettingsOnBackgroundChanged(object sender, RoutedEventArgs e)
        {
            Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars.DashboardSettingsBarViewModel vm = this.ViewModel;

            if (vm == null)
            {
                return;
            }

            vm.RefreshBackgroundPicture();
        }


        /// <summary>
        /// Asks the view model to refresh the picture change interval.
        /// </summary>
        private void BackgroundPictureSettingsOnChangeIntervalChanged(object sender, RoutedEventArgs e)
        {
            Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars.DashboardSettingsBarViewModel vm = this.ViewModel;

            if (vm == null)
            {
                return;
            }

            vm.RefreshChangeInterval();
        }

        #endregion
    }
}
