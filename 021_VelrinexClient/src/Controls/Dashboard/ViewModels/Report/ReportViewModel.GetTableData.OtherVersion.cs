/*
 * Fetches a report's table data by switching on the filter source: plain SQL, SQL text produced by
 * a Lua script, Lua list data converted to a table, or a database object queried through a filter
 * with variables. All paths use the shared Connector.
 */
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Lua.Utilities;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Report;

public partial class ReportViewModel : ModelBase
{
    /// <summary>
    /// Only the Sql case uses sqlText.
    /// </summary>
    async Task<object> getTableData(string sqlText)
    {
        switch (Model.Filter.Type)
        {
            case ListTileSource.Sql:
                return await RunSql(Connector, sqlText, Connector.Timeout);
            case ListTileSource.LuaSql:
                // The script's string result is the SQL to run; a null result ends with null.
                var tableSql = await RunLuaScript<string>(Connector, Model.LuaScript);
                if (tableSql is null)
                {
                    return null;
                }

                return await RunSql(Connector, tableSql, Connector.Timeout);
            case ListTileSource.LuaDataTable:
                // An empty script returns null without running Lua.
                if (string.IsNullOrEmpty(Model.LuaScript))
                {
                    return null;
                }

                var listData = await RunLuaScript<IListData>(Connector, Model.LuaScript);
                if (listData is null)
                {
                    return null;
                }

                return listData.ToDataTable();
            case ListTileSource.DatabaseObject:
                var variables = await GetAllVariables();
                FinalFilterWithVariablesModel filter;
                // With a parent report the filter comes from getFilterWithVariables; otherwise it
                // combines all variable models, this report's variable values and the filter text.
                if (ParentReport != null)
                {
                    filter = await getFilterWithVariables(Connector);
                }
                else
                {
                    filter = await FinalFilterWithVariablesModel.CreateAsync(
                        variables.Select(variable => variable.Model),
                        Variables.Select(ToVariableWithValue),
                        Model.FilterText,
                        Connector);
                }

                return await FetchDataTableAsync(Connector, filter, Connector.Timeout);
        }

        // Reached only for a source type not listed above.
        return null;
    }
}
