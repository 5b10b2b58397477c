// Replacement for the shell dialogs (see Microsoft.WindowsAPICodePack.Shell.csproj): how a dialog was closed.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }
}
