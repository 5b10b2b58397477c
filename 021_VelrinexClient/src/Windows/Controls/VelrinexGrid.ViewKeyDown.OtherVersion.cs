/*
 * Reacts to two grid events. A dependency property change on a live grid is wrapped in a change
 * handler and run through the grid's ChangeRunner. Pressing Enter in the last visible column runs
 * SetupAsync through SetupRunner when a secondary table is pending and the selection has changed.
 * Failures are logged at error level.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Common.Logging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexGrid
	{
		private static async void OnDependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var handler = new DependencyChangeHandler();
			handler.EventArgs = e;
			try
			{
				handler.grid = (VelrinexGrid)d;
				// A disposed grid queues no work.
				if (handler.grid.IsDisposed)
					return;

				await handler.grid.ChangeRunner.RunAsync(handler.HandleChangeAsync, true);
			}
			catch (Exception ex)
			{
				typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: LogLevel.Error,
					category: "Error while trying to find children of container control");
			}
		}

		private async void View_KeyDown(object sender, KeyEventArgs keyEventArgs)
		{
		    try
		    {
		        var view = sender as TableView;
		        if (view == null)
		            return;

		        if (keyEventArgs.Key != Key.Enter)
		            return;

		        var columnLength = view.VisibleColumns.Count;
		        var focusedColumn = view.DataControl.CurrentColumn;
		        // With no current column this is null, and an int never equals null, so the
		        // handler returns; with 5 visible columns and focus on VisibleIndex 4 this gives 5
		        // and setup proceeds.
		        var lastColId = focusedColumn == null
		            ? (int?) null
		            : focusedColumn.VisibleIndex + 1;

		        if (columnLength != lastColId)
		            return;

		        if (this.secondaryDataTable != null && this.isSelectionChanged)
		        {
		            try
		            {
		                await this.SetupRunner.RunAsync(this.SetupAsync, true);
		            }
		            catch (Exception e)
		            {
		                this.LogError(e,
		                    "Error on AddNewRowToGridAsync in VelrinexGrid.View_HiddenEditor Tab");
		                VelrinexMessageBox.Show(MessageBoxService.ErrorTitle + e.Message, DialogButtons.Ok, null,
		                    MessageBoxImage.None, null, null, null, null, null, false);
		            }

		            // Cleared even when setup failed, so later Enter presses skip setup until a
		            // new table is set.
		            this.secondaryDataTable = null;
		        }

		        // The key is left unhandled so other Enter handlers still see it.
		        keyEventArgs.Handled = false;
		    }
		    catch (Exception ex)
		    {
		        typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: LogLevel.Error,
		            category: "Error on AddNewRowToGridAsync in VelrinexGrid.View_HiddenEditor Tab");
		    }
		}
	}
}
