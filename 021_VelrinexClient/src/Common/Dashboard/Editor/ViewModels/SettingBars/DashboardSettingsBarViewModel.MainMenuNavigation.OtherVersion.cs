/*
 * Puts the dashboard settings bar back into its main-menu state and adapts untyped handler
 * arguments to SettingObjectModel. GoToMainMenu clears the current object-tree selection,
 * re-enables every main section, detaches the chart and export chart views from their data and
 * restores the saved tile layout view model. The private wrappers forward a setting to the design,
 * data, change or selection handlers.
 */
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Common.Models;
using System;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    /// <summary>
    /// Represents the ViewModel for the DashboardSettingsBar
    /// </summary>
    public partial class DashboardSettingsBarViewModel : ModelBase
    {
        /// <summary>
        /// Saved tile layout view model; when it is set, GoToMainMenu puts it back as
        /// TileLayoutControl.
        /// </summary>
        private TileLayoutControlViewModel tileLayoutViewModel;

        /// <summary>
        /// navigates from the settings bar
        /// back to the dashboard main settings bar
        /// </summary>
        public void GoToMainMenu()
        {
            this.SelectedObjectTree = null;
            this.IsSubMenuActive = false;
            this.ShowDesignOptions = true;
            this.ShowDataOptions = true;
            this.IsGeneralSectionVisible = true;
            this.IsLayoutSectionVisible = true;
            this.IsTilesSectionVisible = true;
            this.IsChartsSectionVisible = true;
            this.ShowFavourites = true;
            // Favourites are shown and search results are hidden, so the main menu starts without
            // a search.
            this.ShowSearchResults = false;
            // The null checks skip views that were never created or are already detached, so the
            // chart views stop binding to the previous selection.
            if (this.ChartsTreeView != null && this.ChartsTreeView.DataContext != null)
            {
                this.ChartsTreeView.DataContext = null;
            }
            if (this.ChartSettingsView != null && this.ChartSettingsView.DataContext != null)
            {
                this.ChartSettingsView.DataContext = null;
            }
            if (this.ExportChartsTreeView != null && this.ExportChartsTreeView.DataContext != null)
            {
                this.ExportChartsTreeView.DataContext = null;
            }
            if (this.ExportChartSettingsView != null && this.ExportChartSettingsView.DataContext != null)
            {
                this.ExportChartSettingsView.DataContext = null;
            }
            if (this.tileLayoutViewModel != null)
            {
                this.TileLayoutControl = this.tileLayoutViewModel;
            }
        }


        /// <summary>
        /// This is async void, so the caller does not wait. The as cast turns any argument that is
        /// not a SettingObjectModel into null.
        /// </summary>
        private async void ApplySettingAsync(object setting)
        {
            await this.ApplyDesignOptions(setting as SettingObjectModel);
        }


        private async void NotifySettingAsync(object setting)
        {
            await this.ApplyDataOptions(setting as SettingObjectModel);
        }


        private void ClearSelectedSetting()
        {
            this.SelectedSetting = null;
        }


        /// <summary>
        /// The as cast passes null on for arguments of any other type.
        /// </summary>
        private void HandleSettingChanged(object a)
        {
            this.OnSettingChanged(a as SettingObjectModel);
        }


        private void HandleSettingSelected(object a)
        {
            this.OnSettingSelected(a as SettingObjectModel);
        }
    }
}
