// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a chart. It shows its
// diagram; before a point of a series is drawn, CustomDrawSeriesPoint lets the caller change how it
// is drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    [ContentProperty(nameof(Diagram))]
    public class ChartControl : Control
    {
        public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register(
            nameof(Diagram), typeof(Diagram), typeof(ChartControl), new PropertyMetadata(null));

        public Diagram Diagram
        {
            get { return (Diagram)GetValue(DiagramProperty); }
            set { SetValue(DiagramProperty, value); }
        }

        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        /// <summary>
        /// Raised for each point before it is drawn.
        /// </summary>
        protected virtual void OnCustomDrawSeriesPoint(CustomDrawSeriesPointEventArgs e)
        {
            CustomDrawSeriesPoint?.Invoke(this, e);
        }
    }
}
