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

        /// <summary>
        /// The names of the fields the comparisons test, those of nested filters included, each
        /// once, in the order they first appear.
        /// </summary>
        public IEnumerable<string> GetFields()
        {
            var names = new List<string>();
            foreach (cFilterComparison comparison in Comparisons)
            {
                IEnumerable<string> fields = comparison.Filter != null ? comparison.Filter.GetFields() : new[] { comparison.FieldName };
                foreach (string field in fields)
                {
                    if (!string.IsNullOrEmpty(field) && !names.Contains(field))
                        names.Add(field);
                }
            }
            return names;
        }

    }
}
