// Stand-in for the location API (see System.Device.csproj): the state of a watcher; with no
// location device a watcher stays Disabled.
namespace System.Device.Location
{
    public enum GeoPositionStatus
    {
        Ready,
        Disabled
    }
}
