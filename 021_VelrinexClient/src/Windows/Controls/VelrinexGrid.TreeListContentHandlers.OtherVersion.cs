/*
 * Handles three events of the tree list content: copying edited cell values into the grid's own
 * value store, preparing editors before they open, and checking the user's unlock state when a
 * node is validated. Each handler is async void and catches its own exceptions, logging them
 * rather than letting them escape the event.
 */
using System;
using System.Windows;
using Common.Logging;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using DevExpress.Xpf.Grid;
namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid:IDesktopUserControlWithSettings, IDatabaseObjectContainerBase
    {
        private async void tlsContent_CellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
        {
            try
            {
                // A value is written back only while isRefreshing is set.
                if (this.isRefreshing)
                {
                    // A null column yields null, and null < 0 is false, so the value is skipped;
                    // field names containing UnboundFieldMarker are skipped as well.
                    if (e.Column?.FieldName.IndexOf(UnboundFieldMarker, StringComparison.Ordinal) < 0)
                    {
                        await this.setValue(e.Column.FieldName, e.Value, null);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Log(ex, null, true, LogLevel.Error, "Gridfehler on Cell Value Changed");
            }
        }

        private async void tlsContent_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            try
            {
                await this.ShowingEditorAsync(e);
            }
            catch (Exception r)
            {
                this.Log(r, null, true, LogLevel.Error, "tlsContentOnShowingEditor");
            }
        }

        private async void tlsContent_NodeValidating(object sender, TreeListNodeValidationEventArgs e)
        {
            try
            {
                await this.EnsureUserIsUnlocked();
            }
            catch (Exception rx)
            {
                this.LogError("nodeValidation", rx, "ExWprih");
                VelrinexMessageBox.Show("Fehler bei Feldvalidierung " + rx.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                // When the unlock check throws, the user sees the message and the node is marked
                // invalid.
                e.IsValid = false;
            }
        }
    }
    
}
