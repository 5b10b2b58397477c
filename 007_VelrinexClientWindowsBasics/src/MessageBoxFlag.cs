namespace Velrinex.Client.Windows.Basics
{
    /// <summary>
    /// The buttons of a message dialog, as named in a localization map ("Flag@Caption").
    /// </summary>
    public enum MessageBoxFlag
    {
        OK,
        CANCEL,
        YES,
        NO
    }
}
