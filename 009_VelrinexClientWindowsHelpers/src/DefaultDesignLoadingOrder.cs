using Velrinex.Types;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Helpers
{
    /// <summary>
    /// Design names tried in array order, each with its comparison: the first that finds a design
    /// wins, so Function is tried only when no Name design is found.
    /// </summary>
    public abstract class DefaultDesignLoadingOrder
    {
        public static (string name, eFieldComparison comparison)[] List = { ("Name",eFieldComparison.Equal), ("Function",eFieldComparison.Equal) };
    }
}
