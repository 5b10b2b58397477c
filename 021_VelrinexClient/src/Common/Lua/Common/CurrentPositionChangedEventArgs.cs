namespace Velrinex.Client.Common.Lua.Common;

/// <summary>
/// EventArgs for <see cref="IViewData.CurrentPositionChanged"/>.
/// </summary>
public class CurrentPositionChangedEventArgs : System.EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CurrentPositionChangedEventArgs"/> class.
    /// </summary>
    /// <param name="latitude">Latitude for CurrentPosition</param>
    /// <param name="longitude">Longitude for CurrentPosition.</param>
    public CurrentPositionChangedEventArgs(double latitude, double longitude)
    {
        // The constructor takes latitude first. Assignment order does not matter because the
        // properties are independent, and both remain settable by event handlers.
        Longitude = longitude;
        Latitude = latitude;
    }

    /// <summary>
    /// Gets or sets latitude for CurrentPosition.
    /// </summary>
    public double Latitude { get; set; }

    /// <summary>
    /// Gets or sets longitude for CurrentPosition.
    /// </summary>
    public double Longitude { get; set; }
}
