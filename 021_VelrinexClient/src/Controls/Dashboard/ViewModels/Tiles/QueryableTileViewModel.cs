/*
 * Runs SQL for dashboard tiles and opens a tile's database object in a filtered grid when the tile
 * is clicked. Subclasses implement the parameterless LoadData and can use the connector overload,
 * which fills a ServerConnectorDataTable and returns its table. Setting RefreshDataRequested to
 * true starts a forced reload in the background and clears the flag once it ends. A click outside
 * edit mode puts the dashboard variables into the tile's filter and asks the parent desktop to
 * show the grid.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

public abstract class QueryableTileViewModel : TileViewModelBase
{

    public abstract Task<object?> LoadData(bool force = false);

    public virtual async Task<object?> LoadData(IServerConnector connector, string sqlText)
    {
        var token = LoginManager.TokenSource.Token;
        // A cancelled login token throws here, outside the try, so the cancellation reaches the
        // caller instead of being logged.
        token.ThrowIfCancellationRequested();

        try
        {
            var dataTable = new ServerConnectorDataTable(connector);

            await dataTable.OpenSQL(sqlText);
            return dataTable.Table;
        }
        catch (Exception ex)
        {
            this.Log(ex, $"Exception caught: {ex.Message}", true, LogLevel.Error);
        }

        // After a logged failure the result is the boxed value false, not a table, so callers have
        // to test the result's type.
        return false;
    }
    public IServerConnector Connector => Parent!.Connector;

    private bool refreshDataRequested;

    /// <summary>
    /// Set when a dashboard variable the tile uses has changed: the tile loads its data again,
    /// and the flag drops back once that load has ended.
    /// </summary>
    public bool RefreshDataRequested
    {
        get => refreshDataRequested;
        set
        {
            // The field is set before the reload starts, so the getter reads true while the load
            // runs.
            refreshDataRequested = value;
            // Setting false only stores the flag; each true assignment starts another reload that
            // is not awaited, even if one is already running.
            if (value)
                _ = ReloadRequestedDataAsync();
        }
    }

    private async Task ReloadRequestedDataAsync()
    {
        try
        {
            await LoadData(true);
        }
        catch (Exception ex)
        {
            this.Log(ex, ex.Message, true, LogLevel.Error);
        }
        finally
        {
            // Clearing the field directly skips the setter, so no further reload is started.
            refreshDataRequested = false;
        }
    }

    public DatabaseObjectModel? SelectedDatabaseObject
    {
        get => TileModel!.SelectedDatabaseObject;
        set
        {
            TileModel!.SelectedDatabaseObject = value;
            OnPropertyChanged(nameof(SelectedDatabaseObject));
        }
    }
    public QueryableTileModel TileModel
    {
        // If the base model is not a QueryableTileModel this is null, and SelectedDatabaseObject
        // then throws.
        get => base.TileModel as QueryableTileModel;
        set
        {
            base.TileModel = value;
            OnPropertyChanged(nameof(TileModel));
        }
    }

    public override bool CanClickTile()
    {
        if (IsEditing)
        {
            return true;
        }

        // Outside edit mode a click is allowed only once a database object is chosen.
        return SelectedDatabaseObject != null;

    }

    /// <summary>
    /// Because the method is async void, every exception has to be caught here; none could reach
    /// the caller.
    /// </summary>
    public override async void ClickTile()
    {
        try
        {
            if (base.IsEditing)
            {
                base.ClickTile();
                return;
            }

            await OpenModuleAsync();
        }
        catch (Exception ex)
        {
            this.Log(ex, ex.Message, true, LogLevel.Error);
        }
    }

    /// <summary>
    /// Fills the module's name, plural caption, base table and key (its guid) for a database
    /// object, as the connector knows them.
    /// </summary>
    protected static void GetModuleInfo(IServerConnector connector, string databaseObjectName, ref string name, ref string caption,
        ref string table, ref string key)
    {
        name = databaseObjectName;
        caption = connector.GetDatabaseObjectCaptionPlural(databaseObjectName);
        table = connector.GetDatabaseObjectBaseName(databaseObjectName);
        key = connector.GetDatabaseObjectGUID(databaseObjectName);
    }

    private async Task OpenModuleAsync()
    {
        // The variable definitions come from GetAllVariables and the current values from
        // DashboardVariables, and both feed the filter resolution.
        var variables = (await GetAllVariables()).Select(v => v.VariableModel);
        var values = DashboardVariables.Select(dv => dv.VariableModel);

        var filterLoaded = await DatabaseHelper.GetFinalFilterWithVariables(TileModel!.Filter, variables, values, Connector);

        var name = string.Empty;
        var caption = string.Empty;
        var table = string.Empty;
        var key = string.Empty;
        GetModuleInfo(Connector, SelectedDatabaseObject!.Name, ref name, ref caption, ref table, ref key);

        // When the root object is not a VelrinexDesktop, nothing opens and no error is logged.
        if (Parent as VelrinexDesktop is not { } desktop) return;

        // The object's Name is passed for both of the first two arguments, and the tile caption
        // labels the grid.
        var velrinexObject = new VelrinexObject(SelectedDatabaseObject!.Name, SelectedDatabaseObject.Name, TileCaption, false);
        velrinexObject.Filter = filterLoaded.Filter;

        await desktop.ShowObjectGridAsync(velrinexObject, true, false, null, null, null, false, false, null);
    }
}
