namespace Velrinex.Client.Windows.ControlsV2.Editing
{
    /// <summary>
    /// Marks a control whose value the user edits. No caller reads a control through this
    /// interface, so it names no members.
    /// </summary>
    public interface IEditable
    {
    }
}
