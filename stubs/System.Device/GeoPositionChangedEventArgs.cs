// Stand-in for the location API (see System.Device.csproj): the new position of a watcher.
namespace System.Device.Location
{
    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPositionChangedEventArgs(GeoPosition<T> position)
        {
            Position = position;
        }

        public GeoPosition<T> Position { get; }
    }
}
