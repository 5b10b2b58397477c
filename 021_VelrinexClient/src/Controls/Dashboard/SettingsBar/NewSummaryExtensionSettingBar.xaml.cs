/*
 * Code-behind for the summary extension settings bar. It gives typed access to its view model,
 * forwards the server connector to it, and lets the view model open the expression editor when the
 * edit button is clicked.
 */
using System.Windows;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    public partial class NewSummaryExtensionSettingBar
    {
        public NewSummaryExtensionSettingBar()
        {
            InitializeComponent();
        }

        public NewSummaryExtensionSettingBarViewModel ViewModel
        {
            get { return DataContext as NewSummaryExtensionSettingBarViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Assign ViewModel before this, because a null ViewModel makes both accessors throw.
        /// </summary>
        public IServerConnector Connector
        {
            get { return ViewModel.Connector; }
            set { ViewModel.Connector = value; }
        }

        private void ButtonEditOpenExpressionEditor(object sender, RoutedEventArgs e)
        {
            ViewModel.OpenExpressionEditor();
        }
    }
}
