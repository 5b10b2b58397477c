// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): one place a
// geocoder found.
namespace DevExpress.Xpf.Map
{
    public class LocationInformation
    {
        public string DisplayName { get; set; }
    }
}
