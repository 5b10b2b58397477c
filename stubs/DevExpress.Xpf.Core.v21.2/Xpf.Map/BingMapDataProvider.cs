// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): the map tile
// service and its key. A plain stand-in: it fetches no tiles.
namespace DevExpress.Xpf.Map
{
    public class BingMapDataProvider
    {
        public string BingKey { get; set; }
    }
}
