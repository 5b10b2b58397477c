namespace Velrinex.Client.Windows.ControlsV2.Highlighting
{
    /// <summary>
    /// Marks a control that highlights itself while the pointer is over it. No caller reads a
    /// control through this interface, so it names no members.
    /// </summary>
    public interface IHighlightStyle
    {
    }
}
