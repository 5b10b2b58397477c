/*
 * Two LuaDBProvider helpers: one loads filtered rows and deletes by column only if some came back;
 * the other fills a report variable's default and current value from matching shared defaults.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Database;
using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public partial class LuaDBProvider
    {
        public async Task UpdateTopValue(string columnName, ServerConnectorDataTable Top, cFilter filter)
        {
            await Top.GETDataAsync(filter, null);
            // Count reflects the rows just loaded, so nothing is deleted when the filter matches
            // none.
            if (Top.Count > 0)
            {
                await Top.DeleteAsync(columnName);
            }
        }
        public void DefaultVariablesToLua(VariableModel reportVariable)
        {
            var converter = new DashboardVariableToDefaultValueConverter();
            // Matching ignores case; a non-string DefaultValueScript becomes null and matches only
            // null scripts. With several matches, the last one wins.
            DefaultVariableValues.AllDefaultValues.Where(t => string.Equals(t.ValueScript, reportVariable.DefaultValueScript as string, StringComparison.OrdinalIgnoreCase)).ForEach(defaultVariable =>
            {
                object value = converter.Convert(defaultVariable.Value, null, null, null);
                reportVariable.DefaultValue = value;
                reportVariable.CurrentValue = value;
            });
        }
    }
}
