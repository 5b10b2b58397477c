// Stand-in for the location API (see System.Device.csproj): whether the application may read the
// location; with no location device nothing is granted.
namespace System.Device.Location
{
    public enum GeoPositionPermission
    {
        Unknown,
        Granted
    }
}
