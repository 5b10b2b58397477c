/*
 * Plain data holder of three settable strings, all null by default.
 */
using System.Linq.Expressions;

namespace Velrinex.Client.Windows.Controls
{
    public class SearchTerm
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string Filtertext { get; set; }
    }
}
