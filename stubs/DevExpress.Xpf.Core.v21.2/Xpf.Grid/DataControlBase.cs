// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the base of the suite's
// data controls. Its rows are the items of ItemsSource (a list, or a DataTable's default view); a
// row handle is a row's index in that list. It draws nothing.
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public abstract class DataControlBase : Control
    {
        public const int NewItemRowHandle = int.MinValue;

        /// <summary>The suite's global switch that lets grids measure with unbounded size; the stand-in only keeps it.</summary>
        public static bool AllowInfiniteGridSize { get; set; }

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(object), typeof(DataControlBase), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty ShowLoadingPanelProperty = DependencyProperty.Register(
            "ShowLoadingPanel", typeof(bool), typeof(DataControlBase), new PropertyMetadata(false));

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register(
            nameof(ColumnsSource), typeof(IEnumerable), typeof(DataControlBase), new PropertyMetadata(null));

        private DataViewBase view;

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>The items the columns are made from (one column per item); the stand-in makes none from it.</summary>
        public IEnumerable ColumnsSource
        {
            get { return (IEnumerable)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        public DataViewBase View
        {
            get { return view; }
            set
            {
                view = value;
                if (view != null)
                    view.DataControl = this;
            }
        }

        public object CurrentItem { get; set; }

        public ColumnBase CurrentColumn { get; set; }

        public MultiSelectMode SelectionMode { get; set; }

        private DevExpress.Data.Filtering.CriteriaOperator filterCriteria;
        private string filterString;

        /// <summary>Raised after ItemsSource changed, with the old and the new source.</summary>
        public event ItemsSourceChangedEventHandler ItemsSourceChanged;

        /// <summary>Raised after FilterCriteria or FilterString changed.</summary>
        public event RoutedEventHandler FilterChanged;

        /// <summary>The rows' filter as criteria; the stand-in keeps it and filters no row.</summary>
        public DevExpress.Data.Filtering.CriteriaOperator FilterCriteria
        {
            get { return filterCriteria; }
            set
            {
                filterCriteria = value;
                FilterChanged?.Invoke(this, new RoutedEventArgs());
            }
        }

        /// <summary>The rows' filter as text; the stand-in keeps it and filters no row.</summary>
        public string FilterString
        {
            get { return filterString; }
            set
            {
                filterString = value;
                FilterChanged?.Invoke(this, new RoutedEventArgs());
            }
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataControlBase control = (DataControlBase)d;
            control.ItemsSourceChanged?.Invoke(control, new ItemsSourceChangedEventArgs(e.OldValue, e.NewValue));
        }

        public IList SelectedItems { get; set; } = new ArrayList();

        public int VisibleRowCount => Rows.Count;

        /// <summary>
        /// The rows of ItemsSource as a list: a DataTable gives its default view.
        /// </summary>
        internal IList Rows
        {
            get
            {
                object source = ItemsSource;
                if (source is DataTable table)
                    source = table.DefaultView;
                if (source is IList list)
                    return list;
                ArrayList rows = new ArrayList();
                if (source is IEnumerable items)
                    foreach (object item in items)
                        rows.Add(item);
                return rows;
            }
        }

        public object GetRow(int rowHandle)
        {
            IList rows = Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        public object GetCellValue(int rowHandle, string fieldName)
        {
            return GetRowValue(GetRow(rowHandle), fieldName);
        }

        public void SetCellValue(int rowHandle, string fieldName, object value)
        {
            object row = GetRow(rowHandle);
            if (row is DataRowView dataRow)
                dataRow[fieldName] = value ?? System.DBNull.Value;
            else if (row != null)
                TypeDescriptor.GetProperties(row)[fieldName]?.SetValue(row, value);
        }

        /// <summary>
        /// Sets the field of a row given by its handle (an int) or by the row item itself.
        /// </summary>
        public void SetCellValue(object row, string fieldName, object value)
        {
            if (row is int rowHandle)
                SetCellValue(rowHandle, fieldName, value);
            else if (row is DataRowView dataRow)
                dataRow[fieldName] = value ?? System.DBNull.Value;
            else if (row != null)
                TypeDescriptor.GetProperties(row)[fieldName]?.SetValue(row, value);
        }

        public int GetRowHandleByVisibleIndex(int visibleIndex)
        {
            return visibleIndex;
        }

        public int GetRowVisibleIndexByHandle(int rowHandle)
        {
            return rowHandle;
        }

        public int GetListIndexByRowHandle(int rowHandle)
        {
            return rowHandle;
        }

        public int GetRowListIndex(int rowHandle)
        {
            return rowHandle;
        }

        /// <summary>The handle that names no row.</summary>
        public const int InvalidRowHandle = int.MinValue + 1;

        public int GetRowHandleByListIndex(int listIndex)
        {
            return listIndex;
        }

        /// <summary>
        /// The cell's value as text; the stand-in applies no display format.
        /// </summary>
        public string GetCellDisplayText(int rowHandle, string fieldName)
        {
            return GetCellValue(rowHandle, fieldName)?.ToString();
        }

        public object GetFocusedRow()
        {
            return View == null ? CurrentItem : GetRow(View.FocusedRowHandle);
        }

        public object GetFocusedRowCellValue(string fieldName)
        {
            return GetRowValue(GetFocusedRow(), fieldName);
        }

        /// <summary>
        /// The handle of the first row whose field holds the value, or -1.
        /// </summary>
        public int FindRowByValue(string fieldName, object value)
        {
            IList rows = Rows;
            for (int i = 0; i < rows.Count; i++)
                if (Equals(GetRowValue(rows[i], fieldName), value))
                    return i;
            return -1;
        }

        /// <summary>
        /// The handles of the selected rows (their indexes in the rows list), in the order they
        /// were selected; selected items that are no longer rows are left out.
        /// </summary>
        public int[] GetSelectedRowHandles()
        {
            IList rows = Rows;
            ArrayList handles = new ArrayList();
            foreach (object item in SelectedItems)
            {
                int handle = rows.IndexOf(item);
                if (handle >= 0)
                    handles.Add(handle);
            }
            return (int[])handles.ToArray(typeof(int));
        }

        public void UnselectAll()
        {
            SelectedItems.Clear();
        }

        public void SelectItem(int rowHandle)
        {
            object row = GetRow(rowHandle);
            if (row != null && !SelectedItems.Contains(row))
                SelectedItems.Add(row);
        }

        public void BeginDataUpdate()
        {
        }

        public void EndDataUpdate()
        {
        }

        public void RefreshData()
        {
        }

        internal static object GetRowValue(object row, string fieldName)
        {
            if (row == null || string.IsNullOrEmpty(fieldName))
                return null;
            if (row is DataRowView dataRow)
                return dataRow.Row.Table.Columns.Contains(fieldName) ? dataRow[fieldName] : null;
            return TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
        }
    }
}
