/*
 * Declares an ordered column list on top of the generic and non-generic collection interfaces.
 * Columns are reached by name or by index, and DataColumnCollection exposes the wrapped collection
 * object.
 */
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer
{
    public interface IDataColumnCollection : System.Collections.ICollection, System.Collections.IEnumerable, System.Collections.Generic.IList<IDataColumn>, System.Collections.Generic.ICollection<IDataColumn>,
            System.Collections.Generic.IEnumerable<IDataColumn>
    {
        IDataColumn this[string name] { get; }
        IDataColumn this[int index] { get; }
        object DataColumnCollection { get; }

        void Clear();
        /// <summary>
        /// The name-and-type Add returns the column it created, while the other Add takes a column
        /// already built, for example by IDataColumn.CreateInstance.
        /// </summary>
        IDataColumn Add(string name, System.Type type);
        void Add(IDataColumn dataColumn);

        int IndexOf(string columnName);
        int IndexOf(IDataColumn column);

        [UsedByPluginsAttribute]
        bool Contains(string columnName);
        void Remove(string columnName);
        void Remove(int columnIndex);
    }

}
