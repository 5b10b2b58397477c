using Velrinex.Client.Common.DataLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Velrinex.Client.Windows.DataLayer
{
    /// <summary>
    /// The columns of a desktop table behind the shared column list; each column handed out is a
    /// new wrapper around the table's own column.
    /// </summary>
    public class DataColumnCollectionDesktop : IDataColumnCollection
    {
        private readonly DataColumnCollection _columns;

        public DataColumnCollectionDesktop(DataTable dataTable)
        {
            _columns = dataTable.Columns;
        }

        public object DataColumnCollection => _columns;
        public int Count => _columns.Count;
        public bool IsReadOnly => false;
        public bool IsSynchronized => false;
        public object SyncRoot => _columns;

        /// <summary>
        /// An unknown name gives null here. The integer indexer below throws on an index out of
        /// range instead.
        /// </summary>
        public IDataColumn this[string name] => Wrap(_columns[name]);

        public IDataColumn this[int index]
        {
            // Every read creates a new wrapper, so two reads of the same index give different
            // instances.
            get => new DataColumnDesktop(_columns[index]);
            set => throw new NotSupportedException();
        }

        public IDataColumn Add(string name, Type type) => new DataColumnDesktop(_columns.Add(name, type));
        /// <summary>
        /// BaseObject must be a DataColumn that belongs to no table. DataColumnCollection.Add
        /// throws if the column already belongs to a table.
        /// </summary>
        public void Add(IDataColumn dataColumn) => _columns.Add((DataColumn)dataColumn.BaseObject);
        public void Insert(int index, IDataColumn item)
        {
            // The column is added at the end first and then moved. SetOrdinal needs the column to
            // be in a table already.
            _columns.Add((DataColumn)item.BaseObject);
            ((DataColumn)item.BaseObject).SetOrdinal(index);
        }

        public int IndexOf(string columnName) => _columns.IndexOf(columnName);
        /// <summary>
        /// A BaseObject that is not a DataColumn becomes null through as, which gives -1, so
        /// Contains returns false.
        /// </summary>
        public int IndexOf(IDataColumn column) => _columns.IndexOf(column.BaseObject as DataColumn);
        public bool Contains(string columnName) => _columns.Contains(columnName);
        public bool Contains(IDataColumn item) => IndexOf(item) >= 0;
        public void Clear() => _columns.Clear();
        public void Remove(string columnName) => _columns.Remove(columnName);
        public void Remove(int columnIndex) => _columns.RemoveAt(columnIndex);
        public void RemoveAt(int index) => _columns.RemoveAt(index);

        public bool Remove(IDataColumn item)
        {
            // This check comes first so that a column not in this table returns false instead of
            // throwing from DataColumnCollection.Remove.
            if (!Contains(item))
                return false;
            _columns.Remove((DataColumn)item.BaseObject);
            return true;
        }

        public void CopyTo(IDataColumn[] array, int arrayIndex)
        {
            // There is no bounds check, so the array needs room for Count items from arrayIndex.
            foreach (IDataColumn column in this)
                array[arrayIndex++] = column;
        }

        public void CopyTo(Array array, int index)
        {
            foreach (IDataColumn column in this)
                array.SetValue(column, index++);
        }

        public IEnumerator<IDataColumn> GetEnumerator()
        {
            foreach (DataColumn column in _columns)
                yield return new DataColumnDesktop(column);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private static IDataColumn Wrap(DataColumn column) => column == null ? null : new DataColumnDesktop(column);
    }
}
