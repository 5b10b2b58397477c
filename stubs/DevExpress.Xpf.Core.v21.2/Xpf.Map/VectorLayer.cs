// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): a layer of map
// items (pins). Screen points map to geographic points linearly over the layer's size (the whole
// world from 180 W / 90 N at the top left to 180 E / 90 S at the bottom right).
using System.Windows;

namespace DevExpress.Xpf.Map
{
    public class VectorLayer : LayerBase
    {
        public MapItemStorage Data { get; set; }

        public GeoPoint ScreenToGeoPoint(Point point)
        {
            if (ActualWidth <= 0 || ActualHeight <= 0)
            {
                return new GeoPoint(0, 0);
            }

            return new GeoPoint(90 - point.Y / ActualHeight * 180, point.X / ActualWidth * 360 - 180);
        }
    }
}
