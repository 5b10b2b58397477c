/*
 * Choices for handling a duplicate, with explicit values zero to two.
 */
namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping
{
    public enum DuplicateResolutions
    {
        Cancel = 0,
        Rename = 1,
        MapToExisting = 2
    }
}
