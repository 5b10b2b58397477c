// Replacement for the shell dialogs (see Microsoft.WindowsAPICodePack.Shell.csproj): picks a folder
// (IsFolderPicker) through the framework's OpenFolderDialog, otherwise a file through its OpenFileDialog.
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonOpenFileDialog
    {
        public string DefaultDirectory { get; set; }

        public bool IsFolderPicker { get; set; }

        /// <summary>
        /// The framework dialogs only return paths that exist, so this is always met.
        /// </summary>
        public bool EnsurePathExists { get; set; }

        public bool Multiselect { get; set; }

        /// <summary>
        /// The chosen folder or file (the first one when several were chosen).
        /// </summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            bool? confirmed;
            if (IsFolderPicker)
            {
                var dialog = new OpenFolderDialog { DefaultDirectory = DefaultDirectory ?? string.Empty, Multiselect = Multiselect };
                confirmed = dialog.ShowDialog();
                FileName = dialog.FolderName;
            }
            else
            {
                var dialog = new OpenFileDialog { DefaultDirectory = DefaultDirectory ?? string.Empty, Multiselect = Multiselect };
                confirmed = dialog.ShowDialog();
                FileName = dialog.FileName;
            }

            return confirmed == true ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }
    }
}
