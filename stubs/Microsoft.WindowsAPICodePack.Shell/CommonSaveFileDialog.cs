// Replacement for the shell dialogs (see Microsoft.WindowsAPICodePack.Shell.csproj): asks for the file to save
// to through the framework's SaveFileDialog.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class CommonSaveFileDialog
    {
        public string InitialDirectory { get; set; }

        public bool EnsurePathExists { get; set; }

        /// <summary>
        /// Not handed on: the framework's save dialog would then refuse a new file name.
        /// </summary>
        public bool EnsureFileExists { get; set; }

        /// <summary>
        /// Added to a typed name without an extension (given with or without the dot).
        /// </summary>
        public string DefaultExtension { get; set; }

        public string DefaultFileName { get; set; }

        public List<CommonFileDialogFilter> Filters { get; } = new List<CommonFileDialogFilter>();

        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            var dialog = new SaveFileDialog
            {
                InitialDirectory = InitialDirectory ?? string.Empty,
                CheckPathExists = EnsurePathExists,
                DefaultExt = DefaultExtension ?? string.Empty,
                AddExtension = !string.IsNullOrEmpty(DefaultExtension),
                FileName = DefaultFileName ?? string.Empty,
                Filter = string.Join("|", Filters.Select(f => f.ToFilterString()))
            };

            bool? confirmed = dialog.ShowDialog();
            FileName = dialog.FileName;
            return confirmed == true ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }
    }
}
