/*
 * Declares a row that is read and written by field name, by position or all at once through
 * ItemArray, with typed Field<T> reads and the wrapped row in BaseDataRow.
 */
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer
{
    [UsedByPluginsAttribute]
    public interface IDataRow
    {
        object this[string fieldName] { get; set; }
        object this[int fieldId] { get; set; }
        object[] ItemArray { get; set; }


        IDataTable Table { get; }

        object BaseDataRow { get; }

        T Field<T>(string name);
    }
}
