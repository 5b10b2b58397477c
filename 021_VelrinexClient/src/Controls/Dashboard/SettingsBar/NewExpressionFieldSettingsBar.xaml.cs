/*
 * Code-behind for the settings bar that creates an expression field. It exposes its DataContext as
 * a typed view model, passes the server connector through to that view model, and hands the
 * edit-button click to the view model to open the expression editor.
 */
using System.Windows;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    public partial class NewExpressionFieldSettingsBar
    {
        public NewExpressionFieldSettingsBar()
        {
            InitializeComponent();
        }

        public NewExpressionFieldSettingsBarViewModel ViewModel
        {
            get { return DataContext as NewExpressionFieldSettingsBarViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Both accessors go through ViewModel, so the DataContext must already hold this view
        /// model type, or they throw a NullReferenceException.
        /// </summary>
        public IServerConnector Connector
        {
            get { return ViewModel.Connector; }
            set { ViewModel.Connector = value; }
        }

        /// <summary>
        /// Moves keyboard focus to the name box once the control is loaded, so the user can type
        /// straight away.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            //Force Focus on text field, weird xaml "FocusManager.FocusedElement="{Binding ElementName=TextBoxFieldName}" does not work for us somehow
            TextBoxFieldName.Focus();
        }

        private void ButtonEditOpenExpressionEditor(object sender, RoutedEventArgs e)
        {
            ViewModel.OpenExpressionEditor();
        }
    }
}
