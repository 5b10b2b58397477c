using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Common.Logging;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.ViewModels;

public partial class TileLayoutControlViewModel : ModelBase
{
    #region Methods
    
    // Moved here from the needed pieces .FromModel and .RemoveTile: written against the other version's loading
    // (InitBeforeLoadModelAsync, IsDashboardModelLoaded, LoadModelAsync, EnsureCache, IServerConnector.GetAsync); nothing calls them.
    public async Task LoadAsync()
    {
        this.Log("Start loading TileLayout");
        try
        {
            var sw = new Stopwatch();
            sw.Start();
            // Clearing the model first keeps a previous dashboard from being used while the
            // new one loads.
            currentDashboard = null;
            try
            {
                if (DashboardLayoutLoading != null)
                {
                    DashboardLayoutLoading();
                }
                await InitBeforeLoadModelAsync(false);
            }
            finally
            {
                if (DashboardLayoutLoaded != null)
                {
                    DashboardLayoutLoaded();
                }
            }
            // LoadModelAsync is skipped when the init step has already loaded the model.
            if (!IsDashboardModelLoaded)
            {
                await LoadModelAsync(false);
            }
            EnsureCache();
            if (DashboardModelLoaded != null)
            {
                DashboardModelLoaded();
            }
            sw.Stop();
            this.Log($"Loading of TileLayout took {sw.ElapsedMilliseconds}ms");
        }
        catch (Exception e)
        {
            this.Log(e, e.Message, true, LogLevel.Error);
        }
    }

    async Task<IEnumerable<DashboardVariableModel>> LoadVariables()
    {
        return await Connector.GetAsync<IEnumerable<DashboardVariableModel>>("");
    }

    // Moved here from the needed piece .ReloadAndSaveTile: written against IEnumerable<string>.SaveManagedTilesAsync, which stands
    // nowhere; nothing calls it (AddTile saves the tile names with the dashboard).
    public async Task SaveTilesAsync()
    {
        // Only tile names are saved here, not their definitions.
        await tiles.Select((TileControlViewModel t) => t.TileName).SaveManagedTilesAsync(this.Connector);
    }

    protected override async void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(Data)) return;
        // Blocks the calling thread up to one second waiting for dataLoaded; on timeout the tiles
        // are not refreshed.
        if (!dataLoaded.Wait(1000))
        {
            this.LogInfo("Data changed before the dashboard was ready.", null, "Dashboard");
            return;
        }
        this.LogInfo("Data changed, updating tiles.", null, "Dashboard");
        // Only the dashboard named "Default" refreshes its tiles here; others stop after logging.
        if (Data.Name != "Default") return;
        await UpdateTiles();
    }
    
    // Moved here from the needed piece TileLayoutControlViewModel.cs: written against the other version's dashboard model
    // (DashboardModel.Model/DashboardFilter, DashboardJsonSource, DashboardModelJson, FilterTextFormulaParser, LoadVariables(variables, bool),
    // Layout, ClipboardModel, DashboardLayoutControls); nothing of the needed pieces calls GetAllVariables, and the needed piece's
    // SetDashboardModel takes the stored model (its variables and tiles are built by ReloadLayout).
    public async Task<IEnumerable<Models.VariableModels.DashboardVariableModel>> GetAllVariables()
    {
        var selectedRows = await this.Layout.GetAllSelectedRows(CancellationToken.None);

        // if selectes have variable selections the variables
        // will create an adjusted filter text with those filters
        var allOverruledVariables = ClipboardModel.GetAllOverruledVariables(this.DashboardLayoutControls, selectedRows);

        var variables = this.Variables.Items.Select(x=> x.Model.Property.VariableModel);

        return variables;
    }

    public async Task SetDashboardModel(DashboardModel? value)
    {
        currentDashboard = value;

        if (currentDashboard != null && currentDashboard.Model != null)
        {
            this.DashboardJsonSource = DashboardModelJson.FromModel(currentDashboard.Model);

            var variables = currentDashboard.Model.DashboardVariables;
            await this.LoadVariables(variables, false);

            // work with the filter
            var filterTextModel = currentDashboard.DashboardFilter;
            var variableData = new Dictionary<string, string>
            {
                {
                    "@SelectedRows",
                    ""
                }
            };
            this.FilterText = FilterTextFormulaParser.ParseText(filterTextModel?.GetFilter() ?? "",
                this.Variables.ToList(), variableData);
        }
        else
        {
            this.DashboardJsonSource = null;
        }

        // set rights for tiles
        foreach (var tileControlViewModel in this.Tiles)
        {
            tileControlViewModel.ItemIsMoveable = this.AllowItemMoving;
        }

        this.DashboardModelLoaded?.Invoke();
    }

    #endregion
}
