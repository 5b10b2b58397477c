/*
 * Declares a table with columns, rows and a primary key. New rows come from NewRow, and the table
 * can be cleared, import rows or merge another table. Being IDisposable, it has to be disposed by
 * whoever holds it.
 */
using System;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer
{
    [UsedByPluginsAttribute]
    public interface IDataTable : IDisposable
    {
        IDataColumnCollection Columns { get; }

        object DefaultView { get; }
        int MinimumCapacity { get; set; }
        IDataColumn[] PrimaryKey { get; set; }
        IDataRowCollection Rows { get; }
        string TableName { get; set; }

        /// <summary>
        /// Takes the rows' changes as the table's current state.
        /// </summary>
        void AcceptChanges();
        void Clear();
        void ImportRow(IDataRow row);
        IDataRow NewRow();
        IDataTable CreateInstance();

        void Merge(IDataTable dataTable);
    }
}
