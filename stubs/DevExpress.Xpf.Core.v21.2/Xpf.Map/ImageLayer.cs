// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): a layer of map
// tiles from a tile provider.
namespace DevExpress.Xpf.Map
{
    public class ImageLayer : LayerBase
    {
        public BingMapDataProvider DataProvider { get; set; }
    }
}
