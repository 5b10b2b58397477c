/*
 * Opens a detail view for a new object from a grid, and swaps the detail view's settings area for
 * a desktop-extension editor. OpenNewInputControl builds an empty object for the grid's table and
 * lets the connector's add-new begin event cancel it. If not cancelled, it raises the detail-view
 * event, whose target identifier depends on whether the grid is a child grid. LoadSettingsBar
 * wraps a stored or fresh extension model in an editor and view model, then switches which panels
 * are visible.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Controls.Classes;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.SettingsBar.ViewModel;
using Velrinex.Client.Windows.Controls.DesktopLuaExtension.SettingsBar;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDetailView.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        /// <summary>
        /// Does nothing for read-only grids or when the add-new begin handler sets Cancel;
        /// otherwise raises detailViewHandler, if subscribed, with the new object.
        /// </summary>
        private async Task OpenNewInputControl(VelrinexGrid parentGrid)
        {
            this.Log("" + parentGrid.Name, null, "");
            if (parentGrid.GridDefinition.IsReadOnly)
            {
                return;
            }

            VelrinexObject dummyObject = new VelrinexObject(parentGrid.Table, parentGrid.ParentTable.NetIdentifier, parentGrid.Table, parentGrid.ParentTable.MainScriptType, true, string.Empty);
            VelrinexGrid.EventBeforeAddNew beforeAddNewEvent = new(parentGrid);
            // Awaited so every handler has had the chance to set Cancel before it is checked.
            await parentGrid.ParentTable.Connector.EventAddNewBegin(parentGrid, beforeAddNewEvent, "");
            if (!beforeAddNewEvent.Cancel)
            {
                if (parentGrid.IsChildGrid)
                {
                    // The parent object is saved before subscribers receive the new child object.
                    await parentGrid.SaveParentObjectAsync();
                    // Copying the delegate to a local keeps the null check and the call on the
                    // same instance.
                    DetailViewEventHandler detailViewCreateNewObject = detailViewHandler;
                    if (detailViewCreateNewObject != null)
                    {
                        detailViewCreateNewObject(this, new DetailViewEventArgs(
                        dummyObject,true,
                        parentGrid.NetIdentifier, parentGrid.TableName,parentGrid));
                    }
                }
                else
                {
                    DetailViewEventHandler eventHandler= detailViewHandler;
                    if (eventHandler != null)
                    {
                        // For a grid that is not a child grid, the identifier comes from the
                        // parent table's relation named in the grid definition, not from the grid
                        // itself.
                        eventHandler(this, new DetailViewEventArgs(
                            dummyObject,
                            true,
                            ParentTable.Relations[parentGrid.GridDefinition.RelationName].NetIdentifier, parentGrid.GridDefinition.TableName,
                            parentGrid));
                    }
                }
            }
        }

        /// <summary>
        /// A null setting yields a fresh model carrying only the table name; otherwise the model is
        /// looked up by setting name and table.
        /// </summary>
        public async Task LoadSettingsBar(SettingObjectModel setting)
        {
            ContentControl CcGridSettingsContent = this.CcGridSettingsContent;
            DesktopExtensionEditor editor = new DesktopExtensionEditor();
            DesktopExtensionEditorViewModel viewModel = new DesktopExtensionEditorViewModel();
            DesktopExtensionModel model = setting != null
                ? await DesktopExtensionModel.SelectBySettingAsync(Connector, setting.Name, Connector.GetTableName(ParentTable.NetIdentifier))
                : new DesktopExtensionModel { TableName = Connector.GetTableName(ParentTable.NetIdentifier) };
            viewModel.SelectedDesktopExtension = model;
            viewModel.Connector = ParentTable.Connector;
            // Activation on visibility is switched on only for an existing setting, and
            // LinkedSetting stays null for a new one.
            viewModel.SetActivateWhenVisible(setting != null);
            viewModel.LinkedSetting = setting?.NetIdentifier;
            viewModel.TableName = Connector.GetTableName(ParentTable.NetIdentifier);

            editor.DataContext = viewModel;
            CcGridSettingsContent.Content = editor;

            // Shows the editor and the back button while hiding the design-mode editor and the
            // normal settings content.
            this.CcGridSettingsContent.Visibility = Visibility.Visible;
            DesignModeEditor.Visibility = Visibility.Collapsed;
            DetailViewExSettingsContent.Visibility = Visibility.Collapsed;
            btnBackToMainMenu.Visibility = Visibility.Visible;
        }
    }
}
