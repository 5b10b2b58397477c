/*
 * Declares the data layer's column contract, with the wrapped column reachable as an untyped
 * BaseObject, and a DBNull marker that carries a Value.
 */
using System;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer
{
    [UsedByPluginsAttribute]
    public interface IDataColumn
    {
        string ColumnName { get; set; }
        object BaseObject { get; }

        bool AllowDBNull { get; set; }
        Type DataType { get; }

        /// <summary>
        /// One factory makes a blank column and the other a named, typed one, so callers can make
        /// columns through the interface alone.
        /// </summary>
        IDataColumn CreateInstance();
        IDataColumn CreateInstance(string name, Type type);

        /// <summary>
        /// Whether the column's values may no longer be changed.
        /// </summary>
        bool ReadOnly { get; set; }
    }

    public interface IDBNull : Utils.Types.IDBNullBase
    {
        object Value { get; }
    }
}
