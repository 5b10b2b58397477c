/*
 * Handles a row click by applying grid changes when a load, save or refresh is pending, and
 * otherwise raising RowClicked with the focused row's id; a helper logs then refreshes the grid.
 */
namespace Velrinex.Client.Windows.Controls;

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Forms;
using DefaultControls;
using Helpers;
using Controls.Classes;

public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable,
                                             IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore,
                                             ITransversableElement, IFocusableElement, IReportUIGrid
{
    private sealed partial class GridInputHandlers
    {
        internal async Task LogAndRefreshAsync()
        {
            // The log entry is written before the refresh is awaited.
            Grid.WriteLog("", null, "");
            await Grid.RefreshAsync();
        }

        internal async Task HandleRowClickAsync()
        {
            String data = Grid.GetFocusedRowId(true);
            // An empty id means no focused row, so nothing is applied or raised.
            if (data.Length <= 0)
            {
                return;
            }

            // Flags are checked in priority order, so at most one ApplyChangesAsync call runs and
            // RowClicked is not raised.
            if (HasPendingLoad)
            {
                await Grid.ApplyChangesAsync(new GridChangeOptions(false, false));
            }
            else if (HasPendingSave)
            {
                await Grid.ApplyChangesAsync(new GridChangeOptions(false, true));
            }
            else if (HasPendingRefresh)
            {
                await Grid.ApplyChangesAsync(new GridChangeOptions(null, false));
            }
            else
            {
                // Exact equality means Ctrl+Shift together gives Control|Shift, matches neither,
                // and the click is still raised.
                bool modifierPressed = Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Shift;
                // A lone Control or Shift on a multi-select linked view raises no event.
                if (modifierPressed && Grid.LinkedView != null && Grid.LinkedView.IsMultiSelect)
                {
                    return;
                }

                GridClickEventArgs gceA = new GridClickEventArgs(data);
                Grid.RowClicked.Invoke(Grid, gceA);
            }
        }
    }

    private sealed partial class CopyOperation
    {
        public VelrinexGrid Grid;
        public DragEventArgs DragArgs;
    }
}
