/*
 * Handles a mouse click on the grid by running guard checks in a fixed order and then picking
 * exactly one action, with the first matching case returning early. Offline connector state, an
 * open dialog or a locked session end the click at once. A new current record is saved and
 * reloaded. Otherwise the clicked row is resolved, and the action follows the grid type: select,
 * toggle, edit inline or open the record.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer
{
    private async Task HandleGridMouseClickAsync(MouseButtonEventArgs e)
    {
        if (IsRowInEditMode)
        {
            isRecordSaved = true;
        }

        // Returns without marking the event handled when this connector parameter matches and the
        // connector is offline.
        if (string.Equals(Connector.GetParameter(ConnectorArgument), "UnreadableText",
                StringComparison.OrdinalIgnoreCase)
            && Connector.IsOffline)
        {
            return;
        }

        if (OpenDialog != null && OpenDialog.IsOpen)
        {
            VelrinexMessageBox.Show(Texts.DialogStillOpen, DialogButtons.Ok, null, null, null, null, null);
            return;
        }

        // On a normal grid with a locked session, the click is swallowed and the busy indicator is
        // cleared.
        if (GridType == GridType.Normal && ClientSession.IsLocked)
        {
            e.Handled = true;
            BusyIndicator.SetBusy(false);
            return;
        }

        // The new record is saved under the connector's key and filter, then its source is reset
        // and it is reloaded, and nothing else happens for this click.
        if (CurrentRecord != null && CurrentRecord.IsNewRecord)
        {
            var filter = BuildFilter(true);
            var key = Connector.GetParameter(recordKey);
            await Connector.SaveRecordAsync(CurrentRecord.Source.TableName, CurrentRecord.Source.KeyField, key,
                filter);
            CurrentRecord.Source.Reset();
            await CurrentRecord.ReloadAsync();
            return;
        }

        var rowHandle = gridDataControl1.View.GetRowHandleByMouseEventArgs(e);
        pendingRefreshCount = rowHandle;
        visibleRowCount = CountRows(BuildFilter(true));

        // A hit that is not a DataRowView goes to the outside-rows handler.
        if (!(gridDataControl1.GetRow(rowHandle) is DataRowView))
        {
            await HandleClickOutsideRowsAsync();
            return;
        }

        if (gridDataControl1.View is TreeListView treeListView && treeListView.GetNodeByMouseEventArgs(e) == null)
        {
            return;
        }

        var gridType = GridType;
        if (gridType == GridType.Selection)
        {
            await SelectRow(false);
            e.Handled = true;
            return;
        }

        if (gridType == GridType.MultiSelection)
        {
            await ToggleRowSelectionAsync(false);
            e.Handled = true;
            return;
        }

        // Inline editing needs both the server object's CanEdit and AllowInlineEditing; failing
        // either, the click falls through to opening the record by its guid.
        if (CurrentRecord != null && (GridType == GridType.Normal || GridType == GridType.Detail))
        {
            IServerObject serverObject =
                await Connector.LoadObjectAsync(ParentContainer.ObjectKey);
            if (serverObject.CanEdit && AllowInlineEditing)
            {
                await CurrentRecord.OpenAsync(true, "", "");
                e.Handled = true;
                return;
            }
        }

        await OpenRecordAsync(GetGuidFromActiveRecord());
        e.Handled = true;
    }
}
