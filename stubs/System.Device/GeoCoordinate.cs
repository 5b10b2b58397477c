// Stand-in for the location API (see System.Device.csproj): latitude and longitude; Unknown holds
// none.
namespace System.Device.Location
{
    public class GeoCoordinate
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate(double.NaN, double.NaN);

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public bool IsUnknown => double.IsNaN(Latitude) || double.IsNaN(Longitude);
    }
}
