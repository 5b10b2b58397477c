/*
 * Declares a table's row list with indexed access, lookup by a single key or a composite key
 * array, and an Add that builds a row from values.
 */
using System.Collections.Generic;

namespace Velrinex.Client.Common.DataLayer
{
    public interface IDataRowCollection : IList<IDataRow>, ICollection<IDataRow>, IEnumerable<IDataRow>, System.Collections.IEnumerable
    {
        object DataRowCollection { get; }
        IDataRow this[int index] { get; }
        IDataRow Find(object key);
        IDataRow Find(object[] keys);
        IDataRow Add(object[] values);
    }

}
