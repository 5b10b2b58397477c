// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): handler of a
// geocoder's answer.
namespace DevExpress.Xpf.Map
{
    public delegate void LocationInformationReceivedEventHandler(object sender, LocationInformationReceivedEventArgs e);
}
