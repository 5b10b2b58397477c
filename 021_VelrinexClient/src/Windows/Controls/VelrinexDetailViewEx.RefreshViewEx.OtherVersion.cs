/*
 * Refreshes the detail view from the server when not editing. The connector is reloaded with an id
 * filter only when the fetched data differs from the last stored result, a refresh is forced, or
 * the source object has one specific name; otherwise, if edit buttons exist, ShowEditMode runs.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;


namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx
{
    private async Task RefreshViewEx() => await RefreshViewEx(true, false);

    private async Task RefreshViewEx(bool bRefreshGrids, bool force = false) {
        ClientLogExtensions.LogInfo(this, $"Refreshing detail view (refresh grids: {bRefreshGrids}, force: {force})", null, "DetailViewEx");
        var token = Velrinex.Client.Windows.Basics.LoginManager.TokenSource.Token;
        // Stops with an exception if the login token was cancelled, before any server call.
        token.ThrowIfCancellationRequested();

        if (Connector == null) {
            return;
        }

        if (string.IsNullOrEmpty(SourceCSharpType)) {
            return;
        }

        if (EditMode == eDataSetEditMode.None) {
            this.CurrentExtensionModels = null;
            bool bGridsChanged = false;

            var result = await Connector.Server.GetDetailViewExDataAsync(Connector.SourceObjectName);

            //only compare with the previous state if both are present
            if (result != null && pendingState != null) {
                // Compares serialized JSON text, so changes are detected by content; on the first
                // refresh pendingState is null and bGridsChanged stays false.
                bGridsChanged = JsonConvert.SerializeObject(result) != JsonConvert.SerializeObject(pendingState);
            }

            bool bDetailsChanged = string.Equals(Connector.SourceObjectName, "DetailViewExObject", StringComparison.OrdinalIgnoreCase);

            if (bGridsChanged || force || bDetailsChanged) {
                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("ColumnNameToQuery", eFieldComparison.Equal, (object)SelectedId));
                await Connector.RefreshAsync(filter, true, null);
            }

            // Grids are refreshed only when requested and the source object is not the special
            // one.
            await LoadDetailsAsync(!bDetailsChanged && bRefreshGrids, true);

            // Saved after loading so the next refresh compares against it; a null result also
            // clears it.
            pendingState = result;
            ClientLogExtensions.LogInfo(this, "Detail view refreshed", null, "DetailViewEx");
        } else if (buttons != null && buttons.Count > 0) {
            ShowEditMode();
        }
    }
}
