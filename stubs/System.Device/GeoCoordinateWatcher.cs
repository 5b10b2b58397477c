// Stand-in for the location device's watcher (see System.Device.csproj): there is no location
// device, so it never starts, raises no position change, its position stays unknown, its status
// is Disabled and no permission is granted.
using System;

namespace System.Device.Location
{
    public class GeoCoordinateWatcher
    {
#pragma warning disable CS0067 // no device reports a position
        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;
#pragma warning restore CS0067

        public GeoPosition<GeoCoordinate> Position { get; } = new GeoPosition<GeoCoordinate>(GeoCoordinate.Unknown);

        public GeoPositionStatus Status => GeoPositionStatus.Disabled;

        public GeoPositionPermission Permission => GeoPositionPermission.Unknown;

        public bool TryStart(bool suppressPermissionPrompt, TimeSpan timeout)
        {
            return false;
        }
    }
}
