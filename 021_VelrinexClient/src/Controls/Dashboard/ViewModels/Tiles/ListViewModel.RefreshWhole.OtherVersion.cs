/*
 * Loads a list tile's data from query text. It ties a new data context to this view model, reads
 * the dashboard variables, and records on the UI thread which ones the text uses. The connector
 * then turns those variables into query parameters, and the query runs in a fresh table that is
 * returned.
 */
#region Using Directives

using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Types;
using ActiproSoftware.Windows.Controls.SyntaxEditor.SyntaxParsing;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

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
            // Null or empty text yields null rather than an empty table, so callers must check for
            // null.
            if (string.IsNullOrEmpty(sqlText))
                return null;
            // The field's current reference is kept in a local before the await below, so a later
            // reassignment does not affect this call.
            var variablesFilter = _dashboardVariablesFilter;
            var variables = await GetDashboardVariablesAsync();
            context.UsedVariables = sqlText.GetUsedVariables(variables.Select(x => x.Model));
            UIThread.Invoke(context.AddUsedVariables, false);
            // The text is passed by ref, so the connector may rewrite it. The text executed below
            // is whatever comes back here.
            var instanziatedVariables =
                connector.GetDynamicQueryParameters(ref sqlText,
                    variables.Select(x => x.Model),
                    variablesFilter.Select(x => x.Model), null);
            var result = new ServerConnectorDataTable(connector);
            // Parameters are set before the query runs so that they apply to it.
            result.SetQueryParameters(instanziatedVariables);
            await result.ExecuteQueryAsync(sqlText);
            return result;
        }

        public delegate void ReloadLayoutEventHandler(object sender, ReloadLayoutEventArgs args);
    }
}
