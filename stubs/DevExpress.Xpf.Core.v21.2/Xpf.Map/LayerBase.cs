// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): the base of a
// map's layers.
using System.Windows.Controls;

namespace DevExpress.Xpf.Map
{
    public abstract class LayerBase : Control
    {
    }
}
