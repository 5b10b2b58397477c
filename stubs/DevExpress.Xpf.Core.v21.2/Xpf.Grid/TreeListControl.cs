// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the tree list, a data
// control whose rows are nested; its view is a TreeListView. It draws nothing and makes no columns.
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Grid
{
    public class TreeListControl : DataControlBase
    {
        public TreeListControl()
        {
            Columns.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                    foreach (ColumnBase column in e.NewItems)
                        column.View = View;
            };
        }

        public ObservableCollection<TreeListColumn> Columns { get; } = new ObservableCollection<TreeListColumn>();
    }
}
