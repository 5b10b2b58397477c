namespace Velrinex.Client.Windows.ControlsV2.Date.Enumerables
{
    /// <summary>
    /// The step between the times a time picker offers: minutes (M) or hours (H).
    /// </summary>
    public enum TimePickerInterval
    {
        M1,
        M5,
        M10,
        M15,
        M20,
        M30,
        H1,
        H2,
        H4,
        H8,
        H12
    }
}
