/*
 * Hosts the appearance settings panel: the AppearanceSettingsViewModel supplied as DataContext
 * holds the state, and this control only exposes it and passes the edited tile through to it.
 */
namespace Velrinex.Client.Controls.Dashboard.SettingsBar.AppearanceSettings
{
    using System;
    using System.Windows.Controls;
    using System.Windows;
    using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Windows.Logging;
    using String = System.String;

    /// <summary>
    /// Interaction logic for AppearanceSettings.xaml
    /// </summary>
    public partial class AppearanceSettings : UserControl
    {
        /// <summary>
        /// Yields null when DataContext is unset or of another type, so TileModel below needs the
        /// view model assigned before it is read or written.
        /// </summary>
        public AppearanceSettingsViewModel ViewModel => this.DataContext as AppearanceSettingsViewModel;
        public Controls.Dashboard.Models.Tiles.TileModel TileModel
        {
            get => this.ViewModel.TileModel;
            set => this.ViewModel.TileModel = value;
        }

        public AppearanceSettings()
        {
            LogDesktop.Initialize();
            this.InitializeComponent();
        }
    }
}
