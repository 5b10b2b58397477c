/*
 * Adapts System.Data.DataTable to the plugin-facing IDataTable: the class is a real DataTable, and
 * interface members forward to the base, wrapping columns and rows in Desktop adapters going out
 * and unwrapping them coming in. Rows and Columns wrappers are built on first access and cached.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using System.Data;
using System.Linq;

namespace Velrinex.Client.Windows.DataLayer
{
    [UsedByPlugins]
    public partial class DataTableDesktop : global::System.Data.DataTable, IDataTable
    {
        private DataRowCollectionDesktop? rows;
        private DataColumnCollectionDesktop? columns;

        public DataTableDesktop()
        {
        }

        public DataTableDesktop(string dataTableName)
            : base(dataTableName)
        {
        }

        public IDataColumnCollection Columns
        {
            get => columns ??= new DataColumnCollectionDesktop(this);
        }

        public object DefaultView
        {
            get
            {
                return base.DefaultView;
            }
        }

        public IDataColumn[] PrimaryKey
        {
            get
            {
                // Builds fresh DataColumnDesktop wrappers on every read, so two reads return
                // distinct wrapper objects.
                return base.PrimaryKey.Select(dt => new DataColumnDesktop(dt)).Cast<IDataColumn>().ToArray();
            }
            set
            {
                // Each BaseObject must be a DataColumn or Cast throws InvalidCastException.
                base.PrimaryKey = value.Select(v => v.BaseObject).Cast<DataColumn>().ToArray();
            }
        }

        public IDataRowCollection Rows
        {
            get
            {
                return this.rows ??= new DataRowCollectionDesktop(this);
            }
        }

        /// <summary>
        /// Returns an empty, unnamed table, not a copy of this one's schema.
        /// </summary>
        public IDataTable CreateInstance()
        {
            return new DataTableDesktop();
        }

        public void ImportRow(IDataRow row)
        {
            base.ImportRow(row.BaseDataRow as DataRow);
        }

        public void Merge(IDataTable dataTable)
        {
            // The cast makes the call bind to the base Merge(DataTable) overload instead of
            // recursing; a non-DataTable argument throws InvalidCastException.
            this.Merge((DataTable)dataTable);
        }

        public IDataRow NewRow()
        {
            return new DataRowDesktop(base.NewRow());
        }

        /// <summary>
        /// Here and below, this.MinimumCapacity, this.TableName and this.Clear() reach the
        /// inherited DataTable members, since explicit implementations cannot be called by name.
        /// </summary>
        int IDataTable.MinimumCapacity
        {
            get
            {
                return this.MinimumCapacity;
            }
            set
            {
                this.MinimumCapacity = value;
            }
        }

        string IDataTable.TableName
        {
            get
            {
                return base.TableName;
            }
            set
            {
                this.TableName = value;
            }
        }

        void IDataTable.Clear()
        {
            this.Clear();
        }
    }
}
