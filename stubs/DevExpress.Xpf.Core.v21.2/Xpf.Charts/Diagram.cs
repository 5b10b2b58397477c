// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the diagram of a
// chart, which holds its series; a simple 2D diagram shows pie and funnel series.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    [ContentProperty(nameof(Series))]
    public abstract class Diagram : Control
    {
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
    }

    public class SimpleDiagram2D : Diagram
    {
    }
}
