// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the grid control. It
// keeps its rows, columns, view, summaries and sorting; it draws nothing.
using System.Collections.ObjectModel;
using System.IO;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataControlBase
    {
        public GridControl()
        {
            Columns.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                    foreach (ColumnBase column in e.NewItems)
                        column.View = View;
            };
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        public bool AutoPopulateColumns { get; set; }

        public DetailDescriptorBase DetailDescriptor { get; set; }

        public ObservableCollection<GridSummaryItem> TotalSummary { get; } = new ObservableCollection<GridSummaryItem>();

        public ObservableCollection<GridSummaryItem> GroupSummary { get; } = new ObservableCollection<GridSummaryItem>();

        public ObservableCollection<GridSortInfo> SortInfo { get; } = new ObservableCollection<GridSortInfo>();

        public event GridSelectionChangedEventHandler SelectionChanged;

        public event RowEventHandler MasterRowExpanded;

        public event RowEventHandler MasterRowCollapsed;

        /// <summary>
        /// Adds an empty row to a DataTable source and returns its handle; other sources get none.
        /// </summary>
        public int AddNewRow()
        {
            if (ItemsSource is System.Data.DataTable table)
            {
                table.Rows.Add(table.NewRow());
                return table.DefaultView.Count - 1;
            }
            return NewItemRowHandle;
        }

        public void ExpandMasterRow(int rowHandle)
        {
            MasterRowExpanded?.Invoke(this, new RowEventArgs(rowHandle));
        }

        public void CollapseMasterRow(int rowHandle)
        {
            MasterRowCollapsed?.Invoke(this, new RowEventArgs(rowHandle));
        }

        /// <summary>
        /// The stand-in keeps no saved layout: the stream is left as it is.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
        }
    }
}
