/*
 * Moves the grid's selected rows by a signed offset, one row at a time through MoveRowAsync, then
 * refreshes the grid and selects again the rows whose Key is collected in a shared name list.
 * Errors are logged and shown in a dialog instead of being thrown, and a debug line is written
 * before and after the work in every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task ChangeTable(int moveDifference)
        {
            VelrinexGrid velrinexGrid = this;
            DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = default(DefaultInterpolatedStringHandler);
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(25, 1);
            defaultInterpolatedStringHandler.AppendFormatted(moveDifference);
            defaultInterpolatedStringHandler.AppendLiteral(", Parent await");
            velrinexGrid.LogDebug(defaultInterpolatedStringHandler.ToStringAndClear(), null, nameof(ChangeTable));
            try
            {
                // With an empty key name or no current item, nothing moves, but both debug lines
                // are still logged.
                if (velrinexGrid.GridTable.Definition.KeyName != string.Empty && velrinexGrid.CurrentItem != null)
                {
                    // Handles are read once before any move, so every row object is looked up from
                    // this snapshot.
                    int[] sourceIndexes = velrinexGrid.gridDataControl1.GetSelectedRowHandles();
                    // The same list is passed to every MoveRowAsync call; after the refresh it
                    // decides which rows are selected again.
                    List<string> names = new List<string>();
                    // A negative offset walks the handles in the order returned, and a positive
                    // one walks them in reverse. For example, with handles [2, 5], -1 moves row 2
                    // and then row 5, while +1 moves row 5 and then row 2.
                    if (moveDifference < 0)
                    {
                        foreach (int rowHandle in sourceIndexes)
                        {
                            await velrinexGrid.MoveRowAsync(moveDifference, velrinexGrid.gridDataControl1.GetRow(rowHandle), names);
                        }
                    }
                    else
                    {
                        for (int index = sourceIndexes.Length - 1; index >= 0; index--)
                        {
                            await velrinexGrid.MoveRowAsync(moveDifference, velrinexGrid.gridDataControl1.GetRow(sourceIndexes[index]), names);
                        }
                    }
                    // Refresh comes after all moves and before selection, so selection is applied
                    // to the reloaded rows.
                    await velrinexGrid.RefreshAsync(true);
                    velrinexGrid.ClearSelection();
                    // Each list index is mapped to its row handle, and the row at that index is
                    // selected when its Key string is found in names.
                    for (int i = 0; i < velrinexGrid.GridTable.Count; i++)
                    {
                        int rowHandle = velrinexGrid.gridDataControl1.GetRowHandleByListIndex(i);
                        if (names.IndexOf(velrinexGrid.GridTable.Rows[i]["Key"].ToString()) >= 0)
                        {
                            velrinexGrid.gridDataControl1.SelectItem(rowHandle);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                velrinexGrid.LogError("Moving rows failed", ex, nameof(ChangeTable));
                DialogHelper.ShowMessage(string.Concat(Velrinex.Forms.Properties.Resources.ErrorMessage, ex.Message), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
            }
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(32, 1);
            defaultInterpolatedStringHandler.AppendFormatted(moveDifference);
            defaultInterpolatedStringHandler.AppendLiteral(", Parent not awaiting");
            velrinexGrid.LogDebug(defaultInterpolatedStringHandler.ToStringAndClear(), null, nameof(ChangeTable));
        }

        /// <summary>
        /// Refreshes with false, unlike the true used after moving rows.
        /// </summary>
        private async Task ReloadGridAsync()
        {
            VelrinexGrid velrinexGrid = this;
            await velrinexGrid.RefreshAsync(false);
        }
    }
}
