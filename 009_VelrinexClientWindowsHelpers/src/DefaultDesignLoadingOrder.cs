using Velrinex.Types;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Helpers
{
    /// <summary>
    /// Design sort order: entries are applied in array order, so Name decides first and Function
    /// only breaks ties.
    /// </summary>
    public abstract class DefaultDesignLoadingOrder
    {
        public static (string name, eFieldComparison comparison)[] List = { ("Name",eFieldComparison.Ascending), ("Function",eFieldComparison.Ascending) };
    }
}
