// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the base of a data
// control's views (table, tree list). It keeps the view's settings and raises no edit events of
// its own; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataViewBase : Control
    {
        public static bool DisableOptimizedModeVerification { get; set; }

        public DataControlBase DataControl { get; internal set; }

        public int FocusedRowHandle { get; set; }

        public IList SelectedRows { get; } = new ArrayList();

        public IList<GridCell> SelectedCells { get; } = new List<GridCell>();

        public ColumnBase FocusedColumn { get; set; }

        public bool ClipboardCopyWithHeaders { get; set; }

        public bool ShowTotalSummary { get; set; }

        public bool AllowEditing { get; set; } = true;

        public bool AutoWidth { get; set; }

        public GridViewNavigationStyle NavigationStyle { get; set; }

        public double IndicatorWidth { get; set; }

        public TimeSpan SearchPanelDelay { get; set; }

        public SearchStringSource SearchStringSource { get; set; }

        /// <summary>The text of the search panel; the stand-in filters nothing with it.</summary>
        public string SearchString { get; set; }

        public DataTemplate RowIndicatorContentTemplate { get; set; }

        public DataTemplateSelector RowIndicatorContentTemplateSelector { get; set; }

        /// <summary>The editor of the cell being edited; the stand-in opens no editors, so it stays null.</summary>
        public FrameworkElement ActiveEditor { get; protected set; }

        /// <summary>Whether a cell editor is open (ActiveEditor is set).</summary>
        public bool IsEditing => ActiveEditor != null;

        /// <summary>The search panel's text box; the stand-in draws no search panel, so it stays null.</summary>
        public Control SearchControl { get; protected set; }

        /// <summary>
        /// The visible columns of the view's grid, in their visible order.
        /// </summary>
        public IList<ColumnBase> VisibleColumns
        {
            get
            {
                if (DataControl is GridControl grid)
                    return grid.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList<ColumnBase>();
                return new List<ColumnBase>();
            }
        }

        public event CellValueChangedEventHandler CellValueChanged;

        public event ShowingEditorEventHandler ShowingEditor;

        public event GridRowValidationEventHandler ValidateRow;

        public event InitNewRowEventHandler InitNewRow;

        public event GridMenuEventHandler GridMenu;

        public event RowEventHandler CancelRowEdit;

        /// <summary>Raised before a column's filter drop-down opens; the stand-in opens none.</summary>
        public event FilterPopupEventHandler ShowFilterPopup;

        /// <summary>Raised when the expression editor of a column has been made; the stand-in makes none.</summary>
        public event UnboundExpressionEditorEventHandler UnboundExpressionEditorCreated;

        /// <summary>The stand-in shows no dialogs: the column's expression is left as it is.</summary>
        public void ShowUnboundExpressionEditor(ColumnBase column)
        {
        }

        public void BeginDataUpdate()
        {
            DataControl?.BeginDataUpdate();
        }

        public void EndDataUpdate()
        {
            DataControl?.EndDataUpdate();
        }

        public void MoveNextRow()
        {
            if (DataControl != null && FocusedRowHandle < DataControl.VisibleRowCount - 1)
                FocusedRowHandle++;
        }

        public void MovePrevRow()
        {
            if (FocusedRowHandle > 0)
                FocusedRowHandle--;
        }

        public void MoveFirstRow()
        {
            FocusedRowHandle = 0;
        }

        /// <summary>Brings the row into view; the stand-in draws no rows, so nothing scrolls.</summary>
        public void ScrollIntoView(int rowHandle)
        {
        }

        /// <summary>Opens the editor of the focused cell; the stand-in draws no cells, so no editor opens.</summary>
        public void ShowEditor()
        {
        }

        /// <summary>
        /// Copies the text of the focused row's visible cells, tab separated, to the clipboard,
        /// under a line of the column headers when ClipboardCopyWithHeaders is set.
        /// </summary>
        public void CopyToClipboard()
        {
            var text = new System.Text.StringBuilder();
            if (ClipboardCopyWithHeaders)
                text.AppendLine(string.Join("\t", VisibleColumns.Select(column => Convert.ToString(column.HeaderCaption))));
            if (DataControl != null)
                text.AppendLine(string.Join("\t", VisibleColumns.Select(column => Convert.ToString(DataControl.GetCellValue(FocusedRowHandle, column.FieldName)))));
            System.Windows.Clipboard.SetText(text.ToString());
        }

        /// <summary>Closes the active cell editor, if any.</summary>
        public void HideEditor()
        {
            ActiveEditor = null;
        }

        public void UnselectAll()
        {
            SelectedRows.Clear();
            SelectedCells.Clear();
            DataControl?.SelectedItems.Clear();
        }

        /// <summary>
        /// Nothing is measured, so the columns keep their widths.
        /// </summary>
        public void BestFitColumns()
        {
        }

        /// <summary>
        /// Puts the new-item row into edit mode when the focus stands on it; true when it did.
        /// </summary>
        public bool EditNewItemRow()
        {
            if (FocusedRowHandle != DataControlBase.NewItemRowHandle || IsEditing)
                return false;
            ActiveEditor = new FrameworkElement();
            return true;
        }

        /// <summary>Whether the row for typing column filters is shown; the stand-in only keeps it.</summary>
        public bool IsFilterRowVisible { get; set; }

        public bool ShowSearchPanelCloseButton { get; set; } = true;

        public bool ShowFocusedRectangle { get; set; }

        /// <summary>
        /// The stand-in draws no rows, so no row lies under the mouse.
        /// </summary>
        public int GetRowHandleByMouseEventArgs(System.Windows.Input.MouseEventArgs e)
        {
            return DataControlBase.InvalidRowHandle;
        }
    }
}
