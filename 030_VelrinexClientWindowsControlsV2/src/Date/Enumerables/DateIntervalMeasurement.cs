namespace Velrinex.Client.Windows.ControlsV2.Date.Enumerables
{
    /// <summary>
    /// The unit in which a relative date counts from its base date.
    /// </summary>
    public enum DateIntervalMeasurement
    {
        Day,
        Week
    }
}
