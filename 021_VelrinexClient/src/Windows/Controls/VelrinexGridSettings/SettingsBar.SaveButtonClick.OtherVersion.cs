/*
 * Saves whatever editor the settings menu presenter is showing, choosing the branch by the
 * presenter content's type. New variables and expression fields are saved through their view
 * models; a successful save refreshes the matching selection list and shows a confirmation, and
 * the main menu returns either way. A tile field filter is applied and its text checked against
 * tracking for the connection's table, then the desktop filters and view are reloaded. An
 * extension editor is saved and the extension reopened on the main desktop, and any other content
 * saves the main desktop itself.
 */
using System;
using System.Windows;
using Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Types;
using DesktopExtensionEditor = Velrinex.Client.Windows.Controls.DesktopLuaExtension.SettingsBar.DesktopExtensionEditor;
using NewExpressionFieldSettingsBar = Velrinex.Client.Controls.Dashboard.SettingsBar.NewExpressionFieldSettingsBar;
using NewVariableSettingsBar = Velrinex.Client.Controls.Dashboard.SettingsBar.NewVariableSettingsBar;
using TileFieldFilter = Velrinex.Client.Controls.Dashboard.SettingsBar.TileFieldFilter;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    // <summary>
    ///     Interaction logic for SettingBar.xaml
    /// </summary>
    public partial class SettingsBar
    {
        #region Methods

        /// <summary>
        /// Because this is an async void event handler, no caller observes its exceptions, so the
        /// catch at the end is what records a failure from any awaited step.
        /// </summary>
        private async void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            LoggingExtension.TraceLog(this, "Started", null);
            try
            {
                // Only the tile field filter branch uses this connector.
                IServerConnector connector = this.Desktop.Connector.ServerConnector;
                if (this.SettingsMenuPresenter.Content is NewVariableSettingsBar newVariableSettingsBar)
                {
                    if (await newVariableSettingsBar.ViewModel.SaveAsync())
                    {
                        await this.SelectionVariables.RefreshAsync(true);
                        VelrinexMessageBox.Show(Texts.VariableSaved, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }

                    // The return to the main menu happens even when SaveAsync reports false, so a
                    // failed save still leaves the editor.
                    this.BackToMainMenu_Click(this, null);
                }
                else if (this.SettingsMenuPresenter.Content is NewExpressionFieldSettingsBar newExpressionFieldSettingsBar)
                {
                    if (await newExpressionFieldSettingsBar.ViewModel.SaveAsync())
                    {
                        await this.SelectionExpressionFields.RefreshAsync(true);
                        VelrinexMessageBox.Show(Texts.ExpressionFieldSaved, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }

                    this.BackToMainMenu_Click(this, null);
                }
                else if (this.SettingsMenuPresenter.Content is TileFieldFilter tileFieldFilter)
                {
                    tileFieldFilter.ViewModel.Apply();
                    // With no filter set, an empty string is what gets checked for tracking.
                    string filter = string.Empty;
                    if (tileFieldFilter.ViewModel.HasFilter)
                    {
                        filter = tileFieldFilter.ViewModel.FilterText;
                    }

                    // This stays null and is passed as is to LoadTableFiltersAsync below.
                    string settingName = null;
                    string text = this.Desktop.Connector.ServerConnector.GetTableName(this.Desktop.Connector.ConnectionName);
                    (bool changelog, string _) = await this.Desktop.ConnectorManager.ExistsTableTypeAndInTrackingAsync(connector, text, filter);
                    if (changelog)
                    {
                        await this.SelectionFilter.RefreshAsync(true);
                        VelrinexMessageBox.Show(Texts.FilterTableInTracking, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                    }

                    // The menu returns before the filters and desktop are reloaded, and the reload
                    // runs whether or not the table was in tracking.
                    this.BackToMainMenu_Click(this, null);
                    await this.Desktop.LoadTableFiltersAsync(settingName, null);
                    await this.Desktop.RefreshAsync(false, false);
                }
                else if (this.SettingsMenuPresenter.Content is DesktopExtensionEditor editor)
                {
                    // Unlike the variable and expression field branches, this result is not
                    // checked, so the list refresh and reopening follow every save that does not
                    // throw.
                    await editor.ViewModel.SaveAsync();
                    await this.SelectionDesktopExtensions.RefreshAsync(true);
                    VelrinexDesktop desktop = this.Desktop.MainDesktop;
                    // A new view model is built from the saved editor's Uid, and its extension is
                    // looked up from the desktop by that Uid before it is opened.
                    DesktopExtensionViewModel desktopExtensionViewModel = new DesktopExtensionViewModel(editor.ViewModel.Uid);
                    desktopExtensionViewModel.Extension = this.Desktop.GetDesktopExtension(editor.ViewModel.Uid);
                    desktop.OpenDesktopExtension(desktopExtensionViewModel);
                }
                else
                {
                    // Any content not matched above falls through to saving the main desktop and
                    // refreshing the detail view list.
                    await this.Desktop.MainDesktop.SaveAsync();
                    await this.SelectionDetailView.RefreshAsync(true);
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and not rethrown, so the settings bar stays on whatever view
                // it had reached.
                LoggingExtension.ErrorLog(this, exception, null, true, LogLevel.Error);
            }
        }

        #endregion
    }
}
