#region Using Directives

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.SyntaxEditor.SyntaxParsing;

using DevExpress.Xpf.LayoutControl;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;

#endregion

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    /// <summary>
    /// ViewModel for <see cref="ListTileModel"/>.
    /// </summary>
    public partial class ListViewModel : RefreshableTileViewModel
    {
        /// <summary>
        /// Loads the result table of the given query text.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task<ServerConnectorDataTable> RefreshWhole(IServerConnector connector,
            string? sqlText)
        {
            var context = new ListDataContext();
            context.OwnerViewModel = this;
            // Returns null for null or empty text, so callers must expect a null table.
            if (string.IsNullOrEmpty(sqlText))
                return null;
            // Taken into a local before the await, so this refresh keeps the filter values it
            // started with even if the field is replaced during the wait.
            var variablesFilter = _dashboardVariablesFilter;
            var variables = await GetDashboardVariablesAsync();
            context.UsedVariables = sqlText.GetUsedVariables(variables.Select(x => x.Model));
            // Reports the used variables on the interface thread, since after the await this
            // method may run on another thread.
            UIThread.Invoke(context.AddUsedVariables, false);
            // The query text may be rewritten here by reference, and the rewritten text is what
            // runs below.
            var instanziatedVariables = connector.GetDynamicQueryParameters(ref sqlText, variables.Select(x => x.Model), variablesFilter.Select(x => x.Model), null);
            var result = new ServerConnectorDataTable(connector);
            result.SetQueryParameters(instanziatedVariables);
            await result.ExecuteQueryAsync(sqlText);
            return result;
        }

        public delegate void ReloadLayoutEventHandler(object sender, ReloadLayoutEventArgs args);
    }
}
