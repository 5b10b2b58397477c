/*
 * Code-behind for a settings panel that passes its TileModel and Connector properties through to
 * the BaseSettingsViewModel in DataContext and focuses the name text box once loaded.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.BaseSettings
{
    /// <summary>
    /// Interaction logic for BaseSettings.xaml
    /// </summary>
    public partial class BaseSettings : UserControl
    {
        /// <summary>
        /// Null when DataContext is unset or of another type, so TileModel and Connector throw
        /// until the DataContext is assigned.
        /// </summary>
        public BaseSettingsViewModel ViewModel => DataContext as BaseSettingsViewModel;

        public TileModel TileModel
        {
            get => ViewModel.TileModel;
            set => ViewModel.TileModel = value;
        }

        public IServerConnector Connector
        {
            get => ViewModel.Connector;
            set => ViewModel.Connector = value;
        }
        public BaseSettings()
        {
            Loaded += OnLoaded;
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Done on Loaded because focus only takes once the control is in the visual tree.
            TextBoxName.Focus();
        }
    }
}
