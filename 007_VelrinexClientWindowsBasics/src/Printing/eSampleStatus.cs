namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// The state of a sample print; NORMAL prints as usual.
    /// </summary>
    public enum eSampleStatus
    {
        NORMAL
    }
}
