/*
 * Code-behind for the tile settings bar that exposes its DataContext as a typed view model and
 * declares events for going back to the main menu and for tile type changes.
 */
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    public partial class NewTileSettingsBar
    {
        public NewTileSettingsBar()
        {
            InitializeComponent();
        }

        public NewTileSettingsBarViewModel ViewModel
        {
            get { return DataContext as NewTileSettingsBarViewModel; }
            set { DataContext = value; }
        }

        public event RoutedEventHandler BackToMainMenu;
        public event RoutedEventHandler TileTypeChanged;

        protected virtual void OnBackToMainMenu(RoutedEventArgs e)
        {
            // Copying the delegate first keeps a handler removed between the check and the call
            // from causing a null call, and with no subscribers nothing is raised.
            var handler = BackToMainMenu;
            if(handler != null)
                handler(this, e);
        }
    }
}
