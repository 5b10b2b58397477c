// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a series of a chart
// and its points; each point has an argument (its label) and a value.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    [ContentProperty(nameof(Points))]
    public abstract class Series : FrameworkContentElement
    {
        public ObservableCollection<SeriesPoint> Points { get; } = new ObservableCollection<SeriesPoint>();
    }

    public class PieSeries2D : Series
    {
    }

    public class FunnelSeries2D : Series
    {
    }

    public class SeriesPoint
    {
        public SeriesPoint()
        {
        }

        public SeriesPoint(string argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public string Argument { get; set; }

        public double Value { get; set; }
    }
}
