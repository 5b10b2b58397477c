// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): the format
// rules of a pivot grid, in their order.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.PivotGrid
{
    public class FormatConditionCollection : ObservableCollection<FormatConditionBase>
    {
        /// <summary>Adds the rules at the end, in the order given.</summary>
        public void AddRange(IEnumerable<FormatConditionBase> conditions)
        {
            foreach (var condition in conditions)
            {
                Add(condition);
            }
        }
    }
}
