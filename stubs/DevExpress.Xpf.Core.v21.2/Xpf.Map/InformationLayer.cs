// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): a layer that
// shows answers of an information service such as a geocoder.
namespace DevExpress.Xpf.Map
{
    public class InformationLayer : LayerBase
    {
        public BingGeocodeDataProvider DataProvider { get; set; }
    }
}
