// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): a map view
// holding its layers, centre and zoom. A plain stand-in: it draws no map tiles.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Map
{
    [ContentProperty(nameof(Layers))]
    public class MapControl : Control
    {
        public static readonly DependencyProperty CenterPointProperty = DependencyProperty.Register(nameof(CenterPoint), typeof(GeoPoint), typeof(MapControl));

        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(nameof(ZoomLevel), typeof(double), typeof(MapControl));

        public GeoPoint CenterPoint
        {
            get => (GeoPoint)GetValue(CenterPointProperty);
            set => SetValue(CenterPointProperty, value);
        }

        public double ZoomLevel
        {
            get => (double)GetValue(ZoomLevelProperty);
            set => SetValue(ZoomLevelProperty, value);
        }

        public Collection<LayerBase> Layers { get; } = new Collection<LayerBase>();
    }
}
