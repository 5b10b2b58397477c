// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): the geocoding
// web service. A plain stand-in: no service stands behind it, so a request is never answered and
// LocationInformationReceived is not raised.
namespace DevExpress.Xpf.Map
{
    public class BingGeocodeDataProvider
    {
        public string BingKey { get; set; }

#pragma warning disable CS0067 // no service answers the stand-in's requests
        public event LocationInformationReceivedEventHandler LocationInformationReceived;
#pragma warning restore CS0067

        public void RequestLocationInformation(GeoPoint location, object userState)
        {
        }
    }
}
