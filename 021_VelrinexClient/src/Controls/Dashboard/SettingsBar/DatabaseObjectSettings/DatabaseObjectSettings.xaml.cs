/*
 * Code-behind that only loads the XAML-defined layout through InitializeComponent, leaving data
 * and behaviour to the markup and its bound DataContext.
 */
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar.DatabaseObjectSettings
{
    /// <summary>
    /// Interaction logic for DatabaseObjectSettings.xaml
    /// </summary>
    public partial class DatabaseObjectSettings : UserControl
    {
        public DatabaseObjectSettings()
        {
            InitializeComponent();
        }

        private void DatabaseObjectsContainerSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
