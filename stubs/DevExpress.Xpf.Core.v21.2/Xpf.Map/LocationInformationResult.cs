// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): the outcome and
// the places of a geocoder's answer.
namespace DevExpress.Xpf.Map
{
    public class LocationInformationResult
    {
        public RequestResultCode ResultCode { get; set; }

        public LocationInformation[] Locations { get; set; }
    }
}
