/*
 * Static facade over one set of injected factory objects. Create stores them in a private static
 * instance, and the static creation methods and DBNull forward to it. Create must run first;
 * before that Instance is null and every forwarding call throws NullReferenceException.
 */
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer
{
    [UsedByPlugins]
    public class Factory
    {
        private readonly IDataColumn mDataColumnFac;
        private readonly IDataTable mDataTableFac;
        private readonly IDBNull DBNULLValue;

        private static Factory Instance { get; set; }

        private Factory(IDataTable dataTable, IDataColumn dataColumn, IDBNull dbNull)
        {
            mDataTableFac = dataTable;
            mDataColumnFac = dataColumn;
            DBNULLValue = dbNull;
        }

        [UsedByPlugins]
        public static Factory Create(IDataTable dataTable, IDataColumn dataColumn, IDBNull dbNull)
        {
            // Each call replaces the shared instance, so later lookups use the most recent
            // arguments.
            Instance = new Factory(dataTable, dataColumn, dbNull);
            return Instance;
        }

        public static IDataTable CreateDataTable()
        {
            return Instance.mDataTableFac.CreateInstance();
        }

        public static IDataColumn CreateDataColumn()
        {
            return Instance.mDataColumnFac.CreateInstance();
        }

        public static IDataColumn CreateDataColumn(string name, System.Type type)
        {
            return Instance.mDataColumnFac.CreateInstance(name, type);
        }

        /// <summary>
        /// Returns the stored object itself rather than building a new one.
        /// </summary>
        public static IDBNull DBNull()
        {
            return Instance.DBNULLValue;
        }
    }
}
