// Stand-in for the location API (see System.Device.csproj): a location the device reported.
namespace System.Device.Location
{
    public class GeoPosition<T>
    {
        public GeoPosition()
        {
        }

        public GeoPosition(T location)
        {
            Location = location;
        }

        public T Location { get; set; }
    }
}
