// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): what the grid shows under
// an expanded master row.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public abstract class DetailDescriptorBase : DependencyObject
    {
    }
}
