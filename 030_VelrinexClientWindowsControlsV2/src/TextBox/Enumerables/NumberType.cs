namespace Velrinex.Client.Windows.ControlsV2.TextBox.Enumerables
{
    /// <summary>
    /// The kind of number a number box takes: whole numbers or numbers with decimal places.
    /// </summary>
    public enum NumberType
    {
        Integer,
        FixedPoint
    }
}
