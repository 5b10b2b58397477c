// Stand-in for the WPF control suite's map (see DevExpress.Xpf.Core.v21.2.csproj): a point given by
// latitude and longitude; two points with the same coordinates are equal.
namespace DevExpress.Xpf.Map
{
    public class GeoPoint
    {
        public GeoPoint()
        {
        }

        public GeoPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public override bool Equals(object obj) => obj is GeoPoint other && other.Latitude == Latitude && other.Longitude == Longitude;

        public override int GetHashCode() => Latitude.GetHashCode() ^ Longitude.GetHashCode();

        public static bool operator ==(GeoPoint a, GeoPoint b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(GeoPoint a, GeoPoint b) => !(a == b);
    }
}
