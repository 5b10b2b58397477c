using Velrinex.Client.Common.DataLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Velrinex.Client.Windows.DataLayer
{
    /// <summary>
    /// The rows of a desktop table behind the shared row list; each row handed out is a new
    /// wrapper around the table's own row.
    /// </summary>
    public class DataRowCollectionDesktop : IDataRowCollection
    {
        private readonly DataRowCollection _rows;

        public DataRowCollectionDesktop(DataTable dataTable)
        {
            _rows = dataTable.Rows;
        }

        public object DataRowCollection => _rows;
        public int Count => _rows.Count;
        public bool IsReadOnly => false;

        public IDataRow this[int index]
        {
            get => new DataRowDesktop(_rows[index]);
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Both Find overloads need a primary key on the table and throw MissingPrimaryKeyException
        /// without one. No match gives null.
        /// </summary>
        public IDataRow Find(object key) => Wrap(_rows.Find(key));
        public IDataRow Find(object[] keys) => Wrap(_rows.Find(keys));
        public IDataRow Add(object[] values) => new DataRowDesktop(_rows.Add(values));

        public void Add(IDataRow item) => _rows.Add((DataRow)item.BaseDataRow);
        /// <summary>
        /// An index past the end appends the row.
        /// </summary>
        public void Insert(int index, IDataRow item) => _rows.InsertAt((DataRow)item.BaseDataRow, index);
        public int IndexOf(IDataRow item) => _rows.IndexOf(item.BaseDataRow as DataRow);
        public bool Contains(IDataRow item) => IndexOf(item) >= 0;
        public void RemoveAt(int index) => _rows.RemoveAt(index);
        public void Clear() => _rows.Clear();

        public bool Remove(IDataRow item)
        {
            // This check comes first so that a row not in this table returns false instead of an
            // exception. A row that is found is removed outright, not marked deleted.
            if (!Contains(item))
                return false;
            _rows.Remove((DataRow)item.BaseDataRow);
            return true;
        }

        public void CopyTo(IDataRow[] array, int arrayIndex)
        {
            foreach (IDataRow row in this)
                array[arrayIndex++] = row;
        }

        public IEnumerator<IDataRow> GetEnumerator()
        {
            // Adding or removing rows while this runs makes the enumeration throw.
            foreach (DataRow row in _rows)
                yield return new DataRowDesktop(row);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private static IDataRow Wrap(DataRow row) => row == null ? null : new DataRowDesktop(row);
    }
}
