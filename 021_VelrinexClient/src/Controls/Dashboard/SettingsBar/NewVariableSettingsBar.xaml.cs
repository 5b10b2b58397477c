/*
 * Wraps a view model kept in DataContext for a new-variable settings bar, passes the server
 * connector through to it, and puts keyboard focus on the name box once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;


namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    /// <summary>
    /// Interaction logic for NewVariableSettingsBar.xaml
    /// </summary>
    public partial class NewVariableSettingsBar : UserControl
    {
        public NewVariableSettingsBarViewModel ViewModel
        {
            get => this.DataContext as NewVariableSettingsBarViewModel;
            set => this.DataContext = value;
        }

        /// <summary>
        /// Reads and writes the view model's connector, so the view model must be set first; with
        /// none set, either access throws.
        /// </summary>
        public IServerConnector Connector
        {
            get => this.ViewModel.Connector;
            set
            {
                this.ViewModel.Connector = value;
            }
        }
           

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.TextBoxName.Focus();
        }
    }
}
