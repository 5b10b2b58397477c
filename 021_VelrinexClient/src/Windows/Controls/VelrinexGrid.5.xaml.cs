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
        ///     Ereignishandler, der ausgelöst wird wenn eine Zeile hinzugefügt wurde.
        /// </summary>
        private async void OnInitNewRow()
        {
            await _controlScripts.TriggerRowAdded(Grid.View.FocusedRowHandle);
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

        /// <summary>
        ///     Ausgabe eines FieldValue mit dem Wert aus dem übergebenen Parameter rowHandle.
        /// </summary>
        /// <param name="rowHandle">Muss angegeben werden - Nummer des aktuellen Datensatzes</param>
        /// <returns>Als Rückgabewert wird das Label des FieldValue zurückgeliefert</returns>
        private async Task<string> ShowFieldValues(int rowHandle)
        {
            await _controlScripts.TriggerFieldValueChanged(rowHandle);
            return await GetFieldLabel();
        }

        /// <inheritdoc />
        public async Task<string> SetFieldValueWithValidate(string fieldName, object value)
        {
            var val = await SetFieldValue(fieldName, value);
            // A non-empty result from SetFieldValue is an error text and is returned before any
            // table validation runs.
            if (!string.IsNullOrEmpty(val)) return val;
            return await ValidateTableView() ? ControlConstants.ControlValueAccepted : ControlConstants.UnableToSetFieldValue;
        }

        /// <inheritdoc />
        public async Task<string> SetFieldValue(string fieldName, object value, int? listIndex = null)
        {
            // When an integer is written into a column that is sorted ascending or descending, the
            // value becomes 0. Any other sort state keeps the given integer.
            if (value is int intVal && Grid.Columns[fieldName]?.SortOrder is { } sortOrder)
            {
                if (sortOrder.ToString() is "Ascending" or "Descending")
                    value = 0;
            }
            try
            {
                // The open editor is cancelled before the write, so a pending edit cannot override
                // the new value.
                await gridDataControl1.View.CancelEditorAsync();
                await Task.Run(() => ControlHelpers.SetFieldValue(Grid, fieldName, value, listIndex));
                // On a validation error the caller receives the text of the current item's
                // ErrorTable property. If that property is missing or null, the caller gets an
                // empty string.
                if (gridDataControl1.View.HasValidationError)
                    return gridDataControl1.CurrentItem?.GetType().GetProperty("ErrorTable")?.GetValue(gridDataControl1.CurrentItem)?.ToString() ?? string.Empty;
            }
            catch (Exception ex)
            {
                this.LogError($"Fehler in {GetType().FullName}.SetFieldValue: {ex.Message}");
                return ex.Message;
            }
            // An empty string means the value was accepted. Callers test for this with
            // IsNullOrEmpty.
            return string.Empty;
        }

        /// <inheritdoc />
        public async Task<string> ResetFieldValue(int? listIndex = null)
        {
            try
            {
                // Resetting writes 0 into the primary key field. When no label comes back
                // afterwards, ToDefault is returned instead of an empty string.
                await SetFieldValue(Datasource.PrimaryKey, 0, listIndex);
                var fieldLabel = await GetFieldLabel();
                return string.IsNullOrEmpty(fieldLabel) ? ControlConstants.ToDefault : fieldLabel;
            }
            catch (Exception ex)
            {
                this.LogError("Fehler in VelrinexGrid.ResetValueControl: ", ex);
                return ex.Message;
            }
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
            return await ControlHelpers2.ValidateTableView(this);
        }

        #endregion
    }
}
