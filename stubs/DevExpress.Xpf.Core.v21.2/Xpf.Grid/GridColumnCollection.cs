// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the columns of a
// grid, found by field name.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }
}
