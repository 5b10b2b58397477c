// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the grid control's
// table view.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Grid
{
    public class TableView : GridViewBase
    {
        public event GridCellValidationEventHandler ValidateCell;

        /// <summary>Raised before a menu of the view is shown; the stand-in shows no menu.</summary>
        public event GridMenuEventHandler ShowGridMenu;

        /// <summary>The items added to a row cell's context menu.</summary>
        public ObservableCollection<IBarManagerControllerAction> RowCellMenuCustomizations { get; } = new ObservableCollection<IBarManagerControllerAction>();

        public bool ShowGroupFooters { get; set; }

        public bool ShowColumnHeaders { get; set; } = true;

        public bool ShowHorizontalLines { get; set; } = true;

        public bool ShowIndicator { get; set; } = true;

        public bool ShowFixedTotalSummary { get; set; }

        public bool AllowPerPixelScrolling { get; set; }

        public bool AllowScrollAnimation { get; set; }

        public bool AllowMasterDetail { get; set; } = true;

        public DefaultBoolean AllowSortingAndGroupingByUnboundColumns { get; set; }

        public NewItemRowPosition NewItemRowPosition { get; set; }

        public BindingBase IsDetailButtonVisibleBinding { get; set; }

        public Style RowStyle { get; set; }

        public int TopRowIndex { get; set; }

        public UseLightweightTemplates UseLightweightTemplates { get; set; }

        public ObservableCollection<FormatConditionBase> FormatConditions { get; } = new ObservableCollection<FormatConditionBase>();

        /// <summary>
        /// Adds a row to the grid's rows (see GridControl.AddNewRow) and focuses it.
        /// </summary>
        /// <summary>
        /// Removes the row from the grid's items source when that is a list.
        /// </summary>
        public void DeleteRow(int rowHandle)
        {
            if (DataControl?.ItemsSource is System.Collections.IList list)
            {
                object row = DataControl.GetRow(rowHandle);
                if (row != null)
                    list.Remove(row);
            }
        }

        public void AddNewRow()
        {
            if (DataControl is GridControl grid)
                FocusedRowHandle = grid.AddNewRow();
        }

        /// <summary>
        /// The stand-in lays out no rows, so the point hits no row or cell.
        /// </summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            return new TableViewHitInfo();
        }

        /// <summary>
        /// Values are written to the rows as they are set, so there is nothing left to commit.
        /// </summary>
        public bool CommitEditing()
        {
            return true;
        }
    }
}
