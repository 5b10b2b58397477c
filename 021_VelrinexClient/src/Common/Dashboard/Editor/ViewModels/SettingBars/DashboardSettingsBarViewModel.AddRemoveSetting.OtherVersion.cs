/*
 * Removes tiles from the shared Dashboard and opens editor bars for dashboard variables.
 * RemoveSetting hands the removed tile to the active new-tile bar, if there is one. The
 * one-argument AddSetting switches this view model to variable selection and shows a variable
 * editor. The parameterless AddSetting adds an initialized settings bar to the dashboard's left
 * bar items.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.SettingsBar;
using Velrinex.Types;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;

public partial class DashboardSettingsBarViewModel : ModelBase
{
    public async Task RemoveSetting(SettingObjectModel settingObjectModel)
    {
        var tile = await Dashboard.RemoveTileAsync(settingObjectModel.Name);
        SelectedTile = null;
        // Only a new-tile settings bar receives the removed tile; any other active bar is left
        // unchanged.
        var viewModel = ActiveSettingsBarViewModel as NewTileSettingsBarViewModel;
        if (viewModel != null)
        {
            viewModel.HasBeenDropped = true;
            viewModel.Tile = tile;
        }
    }

    /// <summary>
    /// Callers cannot observe exceptions from an async void method, so every failure is caught and
    /// logged here instead.
    /// </summary>
    public async void AddSetting(SettingObjectModel? setting)
    {
        try
        {
            // After these assignments only variable selection and the settings bar are visible.
            IsSettingPropertiesVisible = false;
            IsVariableSelectionVisible = true;
            IsTileSelectionVisible = false;
            IsDrilldownSelectionVisible = false;
            IsParameterSelectionVisible = false;
            IsStatusSelectionVisible = false;
            IsSettingsBarVisible = true;
            IsVariablePropertiesVisible = false;

            var item = new NewVariableSettingsBar
            {
                DataContext = new NewVariableSettingsBarViewModel { Dashboard = Dashboard }
            };

            // A null setting starts a new, empty variable; otherwise the existing variable is
            // loaded by the setting's name.
            if (setting == null)
            {
                item.ViewModel.VariableModel = new DashboardVariableModel();
            }
            else
            {
                item.ViewModel.VariableModel = await Dashboard.GetVariableAsync(setting.Name, "");
            }

            // If the lookup throws, ActiveSettingsBar keeps its previous value even though the
            // visibility flags have already changed.
            ActiveSettingsBar = item;
            IsNewSettingsBarVisible = true;
        }
        catch (Exception exception)
        {
            this.LogException(exception, exception.Message, true, LogLevel.Error, "");
        }
    }

    public async void AddSetting()
    {
        try
        {
            var newDashboardSettingsBar = new NewDashboardSettingsBar();
            var item = new NewDashboardSettingsBarViewModel
            {
                Dashboard = Dashboard,
                DashboardSettingsBarViewModel = this,
                NewDashboardSettingsBarView = newDashboardSettingsBar
            };
            // InitAsync is awaited before the item is added to LeftBarItems, so the bar appears
            // already initialized.
            if (item.Initialized == false)
            {
                await item.InitAsync();
            }

            Dashboard.LeftBarItems.Add(item);
            Dashboard.IsVariableSelectionVisible = true;
            Dashboard.SettingsBarVisibility = Visibility.Visible;
        }
        catch (Exception exception)
        {
            Dashboard.LogException(exception);
        }
    }
}
