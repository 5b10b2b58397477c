using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using System.Data;

namespace Velrinex.Client.Windows.DataLayer
{
    /// <summary>
    /// Wraps one native DataRow behind the shared row interface; reads and writes go straight to
    /// the wrapped row.
    /// </summary>
    [UsedByPlugins]
    public class DataRowDesktop : IDataRow
    {
        private readonly DataRow _baseDataRow;

        public DataRowDesktop(DataRow dataRow)
        {
            _baseDataRow = dataRow;
        }

        public object this[string fieldName] { get => _baseDataRow[fieldName]; set => _baseDataRow[fieldName] = value; }
        public object this[int fieldId] { get => _baseDataRow[fieldId]; set => _baseDataRow[fieldId] = value; }
        public object[] ItemArray { get => _baseDataRow.ItemArray; set => _baseDataRow.ItemArray = value; }
        public IDataTable Table => _baseDataRow.Table as IDataTable;
        public object BaseDataRow => _baseDataRow;

        public T Field<T>(string name)
        {
            return _baseDataRow.Field<T>(name);
        }
    }
}
