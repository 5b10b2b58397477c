/*
 * Opens a desktop extension editor inside the detail view's settings area. Each call builds a
 * fresh editor and view model. The view model is given either a blank extension model for the
 * current table's container or one loaded by the setting's GUID. The editor then replaces whatever
 * the settings content host held before. If design mode is on it is switched off first, and the
 * other panes are collapsed so only the editor, the back button and the save button stay visible.
 */
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.SettingsBar.ViewModel;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.DesktopLuaExtension.SettingsBar;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
{
    /// <summary>
    /// The desktop extension setting last chosen in the view's extension list (null before any).
    /// </summary>
    private SettingObjectModel? LuaExtensionSetting { get; set; }

    /// <summary>
    /// Shows the desktop extension editor for the given setting in the settings area.
    /// Without a setting a new extension is prepared.
    /// </summary>
    private async Task OpenLuaExtensionEditor(SettingObjectModel? setting = null)
    {
        var ccGridSettingsContent = this.CcGridSettingsContent;
        var designModeEditor = new DesktopExtensionEditor();
        var designModeEditorViewModel = new DesktopExtensionEditorViewModel();

        DesktopExtensionModel designModeEditorTask;
        // Without a setting nothing is loaded; the new model carries only the container name
        // derived from the table's object name.
        if (setting is null)
        {
            designModeEditorTask = new DesktopExtensionModel()
            {
                ContainerName = this.LuaExtensionManager.GetContainerName(this.ConnectorDataTable.ObjectName)
            };
        }
        else
        {
            designModeEditorTask = await this.LuaExtensionManager.LoadExtensionAsync(
                setting.GUID,
                this.LuaExtensionManager.GetContainerName(this.ConnectorDataTable.ObjectName));
        }

        designModeEditorViewModel.SetContent(designModeEditorTask);
        designModeEditorViewModel.ServerConnector = this.ConnectorDataTable.Connector;
        // A null setting marks the editor as new and leaves Code null; otherwise Code starts from
        // the setting's stored value.
        designModeEditorViewModel.IsExistingExtension = setting is not null;
        designModeEditorViewModel.Code = setting?.Value;
        designModeEditorViewModel.ContainerName = this.LuaExtensionManager.GetContainerName(this.ConnectorDataTable.ObjectName);
        designModeEditor.DataContext = designModeEditorViewModel;
        ccGridSettingsContent.Content = designModeEditor;

        // Both the flag and SetDesignMode are reset so the view leaves design mode before the
        // editor pane is shown.
        if (this.DesignMode)
        {
            this.DesignMode = false;
            await this.SetDesignMode(false);
        }

        // Collapsing the design editor and the detail view settings pane leaves the grid settings
        // host as the only visible settings content.
        this.DesignModeEditor.Visibility = Visibility.Collapsed;
        this.DetailViewExSettingsContent.Visibility = Visibility.Collapsed;
        this.CcGridSettingsContent.Visibility = Visibility.Visible;
        this.btnBackToMainMenu.Visibility = Visibility.Visible;
        this.SaveButton.Visibility = Visibility.Visible;
    }
}
