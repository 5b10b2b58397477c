using Velrinex.Database;
using System.Collections.Generic;

namespace Velrinex.Database
{
    /// <summary>
    /// Holds the list of comparisons that make up a filter; the list starts empty and is never null
    /// after construction.
    /// </summary>
    public class cFilter
    {
        public List<cFilterComparison> Comparisons { get; set; }

        public cFilter()
        {
            Comparisons = new List<cFilterComparison>();
        }

        public cFilter(params cFilterComparison[] comparisons)
        {
            Comparisons = new List<cFilterComparison>(comparisons);
        }

    }
}
