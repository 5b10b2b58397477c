using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, IReportUIGrid
    {
        #region Control-Events
        /// <summary>
        ///     Ereignishandler der UserControl für MouseDown.
        /// </summary>
        /// <param name="sender">Muss angegeben werden - Objekt welches das Ereignis erhoben hat.</param>
        /// <param name="e">Muss angegeben werden - Mausdaten</param>
        private void HandleCheckEditMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Handles a mouse-down on a checkbox cell so a single click opens the editor. The
            // hit-test context is created before the enabled check so the deferred flag step below
            // has a view to act on.
            var context = new HitTestContext();
            // A disabled grid leaves the click unhandled, so the view keeps its normal behaviour.
            if (!IsEnabled) return;
            context.view = (TableView)sender;
            var hitInfo = context.view.CalcHitInfo((DependencyObject)e.OriginalSource);
            // Clicks on headers, group rows or empty space fall through untouched, and so do
            // columns without CheckEditSettings.
            if (!hitInfo.InRowCell)
                return;
            if (hitInfo.Column == null) return;
            if (hitInfo.Column.EditSettings is not CheckEditSettings) return;
            // Only a click that lands inside a CheckEdit is taken over. A click elsewhere in the
            // same cell keeps the default behaviour.
            var checkEdit = LayoutHelper.FindParentObject<CheckEdit>((DependencyObject)e.OriginalSource);
            if (checkEdit != null)
            {
                // The editor is opened first and the flag is applied only after the dispatcher has
                // processed the current input. The editor then exists when ApplyViewFlag runs.
                context.view.ShowEditor();
                Dispatcher.BeginInvoke(new Action(context.ApplyViewFlag));
                // Marking the event handled stops the view from treating the same click as a
                // focus-only click.
                e.Handled = true;
            }
        }

        /// <summary>
        ///     Ereignishandler, der ausgelöst wird wenn die Selektion geändert wurde.
        /// </summary>
        /// <param name="sender">Muss angegeben werden - Objekt welches das Ereignis erhoben hat.</param>
        /// <param name="e">Muss angegeben werden - Ereignisdaten</param>
        private async void Grid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // The focused row handle is passed on, not the rows named in the event arguments.
            await _controlScripts.TriggerSelectionChanged(Grid.View.FocusedRowHandle);
        }

        /// <summary>
        ///     Fügt eine neue Zeile hinzu.
        /// </summary>
        private async Task AddNewRow()
        {
            // Negative handles are not data rows, so nothing is triggered for them.
            if (Grid.View.FocusedRowHandle >= 0)
                await _controlScripts.TriggerNewRow(Grid.View.FocusedRowHandle - 0);
        }

        private void TableView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            ControlHelpers.CreateNewRow(this);
        }

        /// <summary>
        ///     Ereignishandler, der ausgelöst wird wenn das Hinzufügen einer neuen Zeile abgebrochen wurde.
        /// </summary>
        /// <param name="sender">Muss angegeben werden - Objekt welches das Ereignis erhoben hat.</param>
        /// <param name="e">Muss angegeben werden - Ereignisdaten</param>
        private async void TableView_RowCanceled(object sender, RowEventArgs e)
        {
            await _controlScripts.TriggerRowCanceled(Grid.View.FocusedRowHandle);
        }

        #endregion

        #region Function

        /// <summary>
        ///     Ereignishandler, der ausgelöst wird wenn der Wert einer Spalte geändert wurde
        /// </summary>
        /// <param name="sender">Muss angegeben werden - Objekt welches das Ereignis erhoben hat.</param>
        /// <param name="e">Muss angegeben werden - Ereignisdaten</param>
        private void TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            var handler = new CellChangeHandler();
            handler.CellChangedArgs = e;
            handler.Owner = this;
            this.LogDebug($"CellValue {Name} {e.Column?.FieldName} Row {e.RowHandle}: {e.Value}");
            // Values are passed on only while isRefreshing is set and the new value is not null.
            // All other changes are logged and dropped.
            if (!isRefreshing || e.Value == null)
            {
                this.LogDebug($"CellValue skipped {Name} {e.Column?.FieldName} Row {e.RowHandle}: {e.Value}");
                return;
            }
            // PendingCount holds the list index of the changed row, not a count.
            handler.PendingCount = Grid.GetRowListIndex(e.RowHandle);
            handler.IsBusy = false;
            try
            {
                // The handler is awaited synchronously on the calling thread, so the event returns
                // only after the change has been processed.
                new Func<Task>(handler.RunChangeHandlerAsync).Invoke().Wait();
            }
            finally
            {
                // The secondary table's current row is cleared only when the handler did not leave
                // IsBusy set. The finally block makes this happen even when the handler throws.
                if (!handler.IsBusy)
                    secondaryDataTable.CurrentRow = null;
            }
            this.LogDebug($"CellValue handled {Name} {e.Column?.FieldName} Row {e.RowHandle}: {e.Value}");
        }

        private async void TableView_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            await _controlScripts.TriggerValidate(Grid.View.FocusedRowHandle, e);
        }

        private async Task<bool> ValidateTableView()
        {
            return await ValidationHelpers.ValidateTableView(this);
        }

        #endregion
    }

    public partial class VelrinexGrid
    {
        /// <summary>
        /// The scripts of the grid: each trigger hands the grid's row event to the extensions as a
        /// plugin event of the grid.
        /// </summary>
        private GridControlScripts _controlScripts => this.controlScripts ??= new GridControlScripts(this);

        private GridControlScripts controlScripts;

        private class GridControlScripts
        {
            private readonly VelrinexGrid grid;

            public GridControlScripts(VelrinexGrid grid)
            {
                this.grid = grid;
            }

            public Task TriggerSelectionChanged(int rowHandle) => this.Trigger(rowHandle, "SelectionChanged");

            public Task TriggerNewRow(int rowHandle) => this.Trigger(rowHandle, "NewRow");

            public Task TriggerRowCanceled(int rowHandle) => this.Trigger(rowHandle, "RowCanceled");

            public Task TriggerValidate(int rowHandle, GridRowValidationEventArgs e) => this.Trigger(e, "ValidateRow");

            /// <summary>
            /// A grid without a table (nothing loaded yet) has no connector, so nothing is raised.
            /// </summary>
            private Task Trigger(object tag, string name)
            {
                var connector = this.grid.ConnectorDataTable?.Connector;
                return connector == null ? Task.CompletedTask : connector.DoPluginEvent(this.grid, tag, name);
            }
        }

        /// <summary>
        /// The view of a click on a check box cell; once the editor is open, ApplyViewFlag turns
        /// the check box over, as the click would have.
        /// </summary>
        private class HitTestContext
        {
            public TableView view;

            public void ApplyViewFlag()
            {
                if (this.view?.ActiveEditor is CheckEdit checkEdit)
                {
                    checkEdit.IsChecked = !(checkEdit.IsChecked ?? false);
                }
            }
        }

        /// <summary>
        /// Hands a changed cell value to the extensions as the grid's plugin event; IsBusy stays
        /// set while they run.
        /// </summary>
        private class CellChangeHandler
        {
            public CellValueChangedEventArgs CellChangedArgs { get; set; }

            public VelrinexGrid Owner { get; set; }

            /// <summary>
            /// The list index of the changed row.
            /// </summary>
            public int PendingCount { get; set; }

            public bool IsBusy { get; set; }

            public async Task RunChangeHandlerAsync()
            {
                var connector = this.Owner.ConnectorDataTable?.Connector;
                if (connector == null)
                {
                    return;
                }

                this.IsBusy = true;
                try
                {
                    await connector.DoPluginEvent(this.Owner, this.CellChangedArgs, "CellValueChanged");
                }
                finally
                {
                    this.IsBusy = false;
                }
            }
        }

        private static class ControlHelpers
        {
            /// <summary>
            /// A new row starts on the new item row, with the grid's first visible column focused.
            /// </summary>
            public static void CreateNewRow(VelrinexGrid grid)
            {
                if (grid.Grid.View.VisibleColumns.Count > 0)
                {
                    grid.Grid.View.FocusedColumn = grid.Grid.View.VisibleColumns[0];
                }
            }
        }

        private static class ValidationHelpers
        {
            /// <summary>
            /// The row being edited is committed; false when the view keeps it for an invalid value.
            /// </summary>
            public static Task<bool> ValidateTableView(VelrinexGrid grid)
            {
                return Task.FromResult(!(grid.Grid.View is TableView view) || view.CommitEditing());
            }
        }
    }
}
