namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// What a sample print prints.
    /// </summary>
    public enum printMode
    {
        bLabel
    }
}
