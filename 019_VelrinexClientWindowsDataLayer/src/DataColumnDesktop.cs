/*
 * Exposes a System.Data.DataColumn through the IDataColumn interface: every constructor funnels
 * into the one taking a DataColumn, each property reads and writes straight through to it, and the
 * implicit conversion hands the wrapped column back.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using System;
using System.Data;

namespace Velrinex.Client.Windows.DataLayer
{
    [UsedByPlugins]
    public partial class DataColumnDesktop : IDataColumn
    {
        private readonly DataColumn _baseObject;

        public DataColumnDesktop()
            : this(new DataColumn())
        {
        }

        public DataColumnDesktop(string name, Type type)
            : this(new DataColumn(name, type))
        {
        }

        public DataColumnDesktop(DataColumn dataColumn)
        {
            _baseObject = dataColumn;
        }

        public bool AllowDBNull { get => _baseObject.AllowDBNull; set => _baseObject.AllowDBNull = value; }
        public object BaseObject => _baseObject;
        public string ColumnName { get => _baseObject.ColumnName; set => _baseObject.ColumnName = value; }
        /// <summary>
        /// This is only readable here, so the column's type is fixed by whichever constructor built
        /// it.
        /// </summary>
        public Type DataType => _baseObject.DataType;
        public bool ReadOnly { get => _baseObject.ReadOnly; set => _baseObject.ReadOnly = value; }

        public IDataColumn CreateInstance()
        {
            // The factory methods build a new, separate column and copy nothing from this
            // instance.
            return new DataColumnDesktop();
        }

        public IDataColumn CreateInstance(string name, Type type)
        {
            return new DataColumnDesktop(name, type);
        }

        public static implicit operator DataColumn(DataColumnDesktop dataColumn)
        {
            return dataColumn.BaseObject as DataColumn;
        }

        public override string ToString()
        {
            // The wrapper displays as its column name.
            return _baseObject.ColumnName;
        }
    }
}
