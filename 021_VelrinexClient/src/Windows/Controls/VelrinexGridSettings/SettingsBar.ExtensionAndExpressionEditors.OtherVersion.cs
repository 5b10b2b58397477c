/*
 * Builds an editor view for either a desktop extension or an expression field, gives it a fresh
 * view model and puts it in the settings menu presenter. Each method then sets a flag saying which
 * editor is open. A null setting means create: the view model gets an empty model. Otherwise the
 * existing item is loaded by the setting's code. The table name is derived from the grid name
 * through the server connector.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.SettingsBar.ViewModel;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.ExpressionFieldModels;
using Velrinex.Client.Controls.Dashboard.SettingsBar;
using Velrinex.Client.Windows.Controls.DesktopLuaExtension.SettingsBar;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    /// <summary>
    /// Interaction logic for SettingsBar.xaml
    /// </summary>
    public partial class SettingsBar
    {
        /// <summary>
        /// Shows the desktop extension editor.
        /// </summary>
        private async Task ShowDesktopExtensionEditor(SettingObjectModel setting)
        {
            // The presenter is cast so its Content can be replaced; if it is not a
            // ContentPresenter, the cast throws before anything is shown.
            var column = (ContentPresenter)this.SettingsMenuPresenter;

            var dialog = new DesktopExtensionEditor();

            var expressionEditor = new DesktopExtensionEditorViewModel();
            // The await runs before the view is attached, so the editor appears only after loading
            // finishes; a new model already carries the grid's table name.
            expressionEditor.DesktopExtension = setting != null
                ? await DesktopLuaExtensionManager.GetDesktopExtension(ServerConnector, setting.Code, Catalog)
                : new DesktopExtensionModel
                {
                    TableName = ServerConnector.GetTableName(ViewModel.GridSettings.GridName)
                };

            expressionEditor.ServerConnector = ViewModel.GridSettings.ServerConnector;
            // Edit mode mirrors whether a setting was passed; when creating, SetCode receives null
            // because there is no setting content.
            expressionEditor.IsEditMode = setting != null;
            expressionEditor.SetCode(setting?.Content);
            expressionEditor.SetTableName(ServerConnector.GetTableName(ViewModel.GridSettings.GridName));
            dialog.DataContext = expressionEditor;
            column.Content = dialog;
            // The flag is set only after the content swap, so it stays false if loading threw.
            IsDesktopExtensionEditorOpen = true;
        }

        /// <summary>
        /// Shows the expression field editor.
        /// </summary>
        private async Task ShowNewExpressionEditor(SettingObjectModel setting)
        {
            try
            {
                var column = (ContentPresenter)this.SettingsMenuPresenter;

                var dialog = new NewExpressionFieldSettingsBar();

                var expressionEditor = new NewExpressionFieldSettingsBarViewModel();
                expressionEditor.ServerConnector = ViewModel.GridSettings.ServerConnector;
                // A failure while loading the expression field is caught below instead of escaping
                // the async call.
                expressionEditor.ExpressionField = setting != null
                    ? await Common.ExpressionManager.ExpressionManager.GetExpressionField(ServerConnector, setting.Code,
                        ViewModel.GridSettings.ServerConnector.GetTableName(ViewModel.GridSettings.GridName))
                    : new ExpressionFieldModel();

                expressionEditor.SettingsViewModel = ViewModel;
                expressionEditor.TableName = ViewModel.GridSettings.ServerConnector.GetTableName(ViewModel.GridSettings.GridName);
                dialog.DataContext = expressionEditor;
                column.Content = dialog;
                IsExpressionFieldEditorOpen = true;
            }
            catch (Exception ex)
            {
                // Every exception in the block, including a failed load or cast, gets the same
                // "Bad Syntax." message, and the open flag is left unchanged.
                ShowException(ex, "Bad Syntax.");
            }
        }
    }
}
