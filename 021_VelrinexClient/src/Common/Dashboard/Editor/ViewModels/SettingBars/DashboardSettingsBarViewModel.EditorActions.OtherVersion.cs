/*
 * Switches the dashboard settings bar between its editor panels and routes saves and editor
 * launches to the client services. ShowNewTileBar and InitializeTileLayout each reset the shared
 * mode flags, put a new editor into MenuContent and hook its Closed event back to
 * OpenDashboardSelection. SaveClicked later inspects MenuContent to decide what to persist. Most
 * service calls are wrapped so that a failure shows an error box instead of propagating.
 */
using DevExpress.Mvvm;
using System;
using System.Threading.Tasks;

using Velrinex.Client.Common.Models;

using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using System.Windows;
using Velrinex.Client.Controls.Dashboard.SettingsBar;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class DashboardSettingsBarViewModel : ModelBase
    {

        void BindSettingToLayout(SettingObjectModel setting)
        {
            // Copies the setting's layout onto the view model that is currently active.
            ActualTileLayoutViewModel.Layout = setting.Layout;
        }

        async void SetAsDefaultDesignClicked()
        {
            try
            {
                // Throws when no layout or dashboard is loaded; that exception is caught below
                // and shown as an error. The save itself is not awaited by the model.
                ActualTileLayoutViewModel.DashboardModel.SaveDashboardAsDefault(this.Connector);
            }
            catch (Exception ex)
            {
                // The caught exception is not passed on, so only a generic error box appears.
                SystemAPI.MessageBoxError();
            }
        }



        /// <summary>
        /// Opens the dashboard editor.
        /// </summary>
        /// <param name="setting">The setting.</param>
        async Task OpenDashboardEditor(SettingObjectModel setting)
        {
            try
            {
                await UserDashboardSettingsClient.OpenDashboardEditor(setting);
            }
            catch (Exception ex)
            {
                SystemAPI.MessageBoxError();
            }
        }

        /// <summary>
        /// Resets the selected design and opens the dashboard editor
        /// </summary>
        async Task OpenSettingEditorAsync(SettingObjectModel settingObjectModel)
        {
            try
            {
                // A failed reset is swallowed on purpose, so the editor below still opens.
                await UserDashboardSettingsClient.ResetChoosedDesign(settingObjectModel.Type);
            }
            catch (Exception)
            {
            }
            await OpenDashboardEditor(settingObjectModel);
        }

        /// <summary>
        /// Shows the new tile settings bar.
        /// </summary>
        private void ShowNewTileBar(TileModel model = null)
        {
            // These flags leave only the tile panel and the content area visible.
            TilesMode = true;
            IsSettingsActive = false;
            CompareMode = false;
            DesignerModeVisibility = false;
            SetVariableMode = false;
            ChartEditorVisibility = false;
            IsDesignerModeVisible = false;
            IsContentVisible = true;

            // create the new tile editor with the chart opener
            var tileEditor = new NewTileSettingsBarViewModel()
            {
                Model = this.Model,
                SystemMessage = this.SystemMessage,
                TileModel = model ?? new BarChartModel(),
                IsVisibleChartFromDesigner = model is not null
            };

            // Unlike the dashboard bar in InitializeTileLayout, the tile editor reports its
            // property changes back to this view model.
            tileEditor.PropertyChanged += ContentTileLayoutControlViewModel_PropertyChanged;
            tileEditor.Closed += new RoutedEventHandler(HandleNewTileBarClosed);

            // SaveClicked detects this view-model type in MenuContent and saves the tile through
            // it.
            MenuContent = tileEditor;
            IsSaveEnabled = true;
        }

        private void HandleNewTileBarClosed(object sender, RoutedEventArgs e)
        {
            // OpenDashboardSelection is awaited elsewhere, but here its task is dropped, so errors
            // in it never reach this handler.
            OpenDashboardSelection();
        }

        /// <summary>
        /// Initializes the settings viewer.
        /// </summary>
        void InitializeTileLayout()
        {
            // Keeps the current layout view model before it is replaced, so the old instance stays
            // reachable after ActualTileLayoutViewModel points at a new one.
            tileLayoutViewModel = ActualTileLayoutViewModel;

            // The new layout view model shares this Model and SystemMessage and is later handed to
            // the settings bar as ActualTileLayout.
            ActualTileLayoutViewModel = new TileLayoutControlViewModel() 
            { 
                Model = this.Model,
                SystemMessage = this.SystemMessage,
            };

            // deactivate all editor modes
            TilesMode = true;
            IsContentVisible = true;
            SetVariableMode = false;
            CompareMode = false;
            DesignerModeVisibility = false;
            ChartEditorVisibility = false;
            IsDesignerModeVisible = false;
            IsSettingsActive = false;

            //Settingsviewer aufrufen
            MenuContent = new NewDashboardSettingsBar();

            ((NewDashboardSettingsBar)MenuContent).ViewModel.Closed += new RoutedEventHandler(HandleNewTileBarClosed);
            ((NewDashboardSettingsBar)MenuContent).ViewModel.Model = this.Model;
            ((NewDashboardSettingsBar)MenuContent).ViewModel.ActualTileLayout = ActualTileLayoutViewModel;

            // Save is enabled because SaveClicked can now find a NewDashboardSettingsBar in
            // MenuContent.
            IsSaveEnabled = true;
        }

        private async void RefreshDashboardAsync()
        {
            try
            {
                // Any failure is discarded silently, with no error box as elsewhere in this class.
                await OpenDashboardSelection();
            }
            catch (Exception)
            {
            }
        }

        private void OpenVariableEditor()
        {
            // Passing null picks the overload below, which opens the editor for this.Model.
            OpenVariableEditor(null);
        }

        /// <summary>
        /// Shows the Variable Editor
        /// </summary>
        async void OpenVariableEditor(SettingObjectModel setting = null)
        {
            try
            {
                await UserDashboardSettingsClient.OpenVariableEditorAsync(Model);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers here, the exception is passed to the error box.
                SystemAPI.MessageBoxError(ex);
            }
        }

        /// <summary>
        /// Saves the clicked.
        /// </summary>
        async void SaveClicked()
        {
            try
            {
                // When MenuContent is null or of another type, nothing is saved and nothing is
                // shown.
                if (this.MenuContent is not null)
                {
                    switch (MenuContent)
                    {
                        case NewDashboardSettingsBar dashboardBar:
                            // With no dashboard loaded, the click does nothing and no error is
                            // raised.
                            if (ActualTileLayoutViewModel.DashboardModel is not null)
                                await dashboardBar.ViewModel.WriteToDatabase(this.Connector);
                            break;

                        case NewTileSettingsBarViewModel tileBar:
                            await tileBar.WriteToDatabase();
                            // Reloads the dashboard selection only after the tile write has
                            // finished; if the write throws, the catch below runs instead.
                            await OpenDashboardSelection();
                            break;


                        default:
                            break;
                    }

                 }
            }
            catch (Exception)
            {
                SystemAPI.MessageBoxError();
            }
        }

        async Task OpenReportModelSettingsAsync(SettingObjectModel? reportModelSetting = null)
        {
            try
            {
                // When no setting is given, the report is saved for this view model's Model.
                await ReportLaunchClient.SaveReportAsync(reportModelSetting ?? this.Model);
            }
            catch (Exception)
            {
                SystemAPI.MessageBoxError();
            }
        }
    }
}
