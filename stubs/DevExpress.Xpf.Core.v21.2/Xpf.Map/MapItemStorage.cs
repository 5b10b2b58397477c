// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): the items a
// vector layer shows.
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Map
{
    public class MapItemStorage
    {
        public ObservableCollection<MapPushpin> Items { get; } = new ObservableCollection<MapPushpin>();
    }
}
