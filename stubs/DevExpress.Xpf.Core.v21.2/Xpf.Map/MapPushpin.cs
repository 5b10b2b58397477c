// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): a pin at a
// geographic point.
using System.Windows.Controls;

namespace DevExpress.Xpf.Map
{
    public class MapPushpin : Control
    {
        public GeoPoint Location { get; set; }
    }
}
