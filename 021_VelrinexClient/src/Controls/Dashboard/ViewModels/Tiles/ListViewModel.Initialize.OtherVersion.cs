/*
 * Loads the rows of a list tile. It first checks for cancellation, then builds the final filter
 * models either from the dashboard variables and their values or from a filter script. It then
 * fills the tile according to its source type: a SQL query, SQL produced by a Lua script, a data
 * list built by Lua, or a database object filtered by those models. Any error during loading is
 * logged along with the tile caption, and the method still returns true.
 */
using Common.Logging;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Lua.Utilities;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public partial class ListViewModel : RefreshableTileViewModel
    {
        public override async Task<object> Initialize()
        {
            var token = LoginManager.TokenSource.Token;
            // This check sits before the try, so a cancelled login token reaches the caller
            // instead of being caught and logged below.
            token.ThrowIfCancellationRequested();

            try
            {
                FinalFilterWithVariablesModel finalFilters;

                var variables = await GetAllVariables();

                if (Options.FilterScript == null)
                {
                    // These casts expect every variable and value to be of the dashboard model
                    // type; any other entry throws, and the catch below handles it.
                    var variableModels = variables.Select(v => (DashboardVariableModel) v);
                    var variableValueModels = VariableValues.Select(vv => (DashboardVariableWithValueModel) vv);

                    finalFilters = await DataProvider.ToFinalFilterModels(variableModels, variableValueModels,
                        Options.Filters, ScriptManager);
                }
                else
                {
                    finalFilters = await FilterVariables(ScriptManager);
                }


                switch (Tile.Type)
                {

                    case ListTileSource.Sql:
                        if (string.IsNullOrWhiteSpace(Options.Query))
                            break;

                        await LoadQueryItems(RunQuery(ScriptManager, Options.Query));

                        break;
                    case ListTileSource.LuaSql:
                        if(string.IsNullOrWhiteSpace(Options.Script))
                            break;

                        var result = await RunLuaScript<string>(ScriptManager, Options.Script);

                        // A null script result leaves Items as it was instead of running an empty
                        // query.
                        if (result == null)
                            break;

                        await LoadQueryItems(RunQuery(ScriptManager, result));
                        break;

                    case ListTileSource.LuaDataTable:
                        if (string.IsNullOrWhiteSpace(Options.Script))
                            break;

                        var data = await RunLuaScript<IListData>(ScriptManager, Options.Script);

                        if (data == null)
                            break;

                        // The data Lua returns is assigned to Items directly, without going
                        // through the loaders that the SQL sources use.
                        this.Items = data.Data;
                        break;

                    case ListTileSource.DatabaseObject:
                        // This is the only branch that passes on the filter models built above.
                        await LoadDataTableItems(GetDatabaseObjectDataTable(ScriptManager, finalFilters));

                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                var message = string.Format(Resources.ListLoadError, string.Concat(TileCaption, "<text 2>", e.Message));

                this.Log(e, message, true, LogLevel.Error, "<text 1>");
                this.Log(e, "<text 1>");
            }

            // The method returns true even after an error was caught and logged.
            return true;
        }
    }
}
