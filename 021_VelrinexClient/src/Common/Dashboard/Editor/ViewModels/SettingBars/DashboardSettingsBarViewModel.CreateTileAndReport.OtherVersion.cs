/*
 * Loads dashboard and report definitions from the server connector into the settings bar.
 * CreateTileAsync fetches a dashboard by id and, if the settings bar is a NewDashboardSettingsBar,
 * copies its title, tiles and options there and loads the tiles into the container.
 * CreateReportAsync switches the editor's visibility flags to report mode, builds a report
 * settings control around a fetched or empty report model, and then opens the settings bar.
 */
using Common.Logging;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.ReportModels;
using Velrinex.Client.Controls.Dashboard.SettingsBar;
using Velrinex.Client.Controls.Dashboard.SettingsBar.ReportSettings;
using Velrinex.Client.Controls.Dashboard.Tiles;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using Validation;
using ObjectStorageCollection = Velrinex.Client.Controls.Dashboard.ReportStorage.ObjectStorageCollection;
using Velrinex.Client.Common.ServerConnector;
using DevExpress.Xpf.Core;
using System.ComponentModel;
using DevExpress.Xpf.Docking;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraRichEdit.Model;
using System.Windows.Controls;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public partial class DashboardSettingsBarViewModel : ModelBase
    {
        public async Task CreateTileAsync(SettingObjectModel setting)
        {
            try
            {
                // Any exception thrown by the fetch, cache setup or tile loading is caught below
                // and shown to the user instead of reaching the caller.
                var result = await this.Connector.GetDashboardAsync(setting.Id);

                this.EnsureCache();

                // Any other settings bar type leaves the fetched result unused.
                if (this.SettingsBar is NewDashboardSettingsBar newSettingsBar)
                {
                    newSettingsBar.SettingsBar.Title = result.Title;
                    newSettingsBar.SettingsBar.Tiles = result.Tiles;
                    newSettingsBar.SettingsBar.Options = result.Options;

                    // Runs after the settings bar properties are assigned, so the bar already
                    // holds the same tiles that the container loads.
                    await newSettingsBar.SettingsBar.Container.LoadTilesAsync(result.Tiles);
                }
            }
            catch (Exception ex)
            {
                // Reports the failure through a flyout and logs it at error level.
                this.ShowFlayout(exception: ex, message: ex.Message, flayout: true, logLevel: LogLevel.Error, title: "UNREADABLE");
            }
        }

        public async Task CreateReportAsync(SettingObjectModel reportModelSetting)
        {
            // Report settings are made visible and every other settings panel and mode flag is
            // cleared, so only report mode stays active.
            this.IsReportSettingsVisible = true;
            this.IsReportMode = true;
            this.IsDashboardSettingsVisible = false;
            this.IsTileSettingsVisible = false;
            this.IsCounterSettingsVisible = false;
            this.IsCodeSettingsVisible = false;
            this.IsDashboardMode = false;
            this.IsTileMode = false;

            // The model is fetched from the server when a setting is given and is a new
            // ReportModel otherwise. ReportSettings is assigned only after that fetch completes.
            this.ReportSettings = new ReportSettingsControl
            {
                ViewModel = new ReportSettingsViewModel
                {
                    IsEditable = true,
                    Connector = this.Connector,
                    DashboardModel = this.DashboardModel,
                    Model = reportModelSetting is not null
                        ? await this.Connector.GetReportModelAsync(reportModelSetting.Id)
                        : new ReportModel()
                }
            };

            ((FrameworkElement)this.SettingsBar).ShowSettings("UNREADABLE");

            // Runs last, once the report settings control exists.
            this.IsSettingsBarOpen = true;
        }
    }
}
