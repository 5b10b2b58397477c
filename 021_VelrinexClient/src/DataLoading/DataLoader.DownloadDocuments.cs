/*
 * Fetches documents by id through OpenDocument in download-only mode and copies each resulting
 * local file elsewhere. One method asks the user for a target per document with a single reused
 * save dialog; the other copies into a folder without prompting and picks a free name. A failure
 * on one document is logged and the loop moves on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Dialogs;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.DataLayer;

namespace DataLoading
{
    internal partial class DataLoader
    {

        private async Task DownloadOpenDocumentsAsync(List<string> guids) {
			CommonSaveFileDialog dialog = new CommonSaveFileDialog();
			dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			dialog.EnsurePathExists = true;
			dialog.EnsureFileExists = false;

			// Cancelling the dialog for any document returns at once, so the documents after it
			// are skipped.
			foreach (var guid in guids) {
				string filepath = null;
				try {
					string path = await this.OpenDocument(DocumentManagement.OpenDocumentDownloadType.OnlyDownload, true, string.Empty, guid);

					FileInfo fileInfo = new FileInfo(path);
					dialog.DefaultExtension = fileInfo.Extension;
					dialog.DefaultFileName = fileInfo.Name;
					// The dialog is reused, so the previous document's filters must be removed
					// first.
					dialog.Filters.Clear();
					// Extension includes the dot: ".pdf" gives a filter built from "pdf" and
					// "*.pdf". A file with no extension gets only the all-files filter.
					if (fileInfo.Extension.Length > 1) {
						dialog.Filters.Add(new CommonFileDialogFilter(fileInfo.Extension.Substring(1, fileInfo.Extension.Length - 1) + SingletonHolder635.anLZAN2gR(5330, SingletonHolder635.SharedInstance1) + SingletonHolder36.anLZAN2gR(SingletonHolder36.Instance06), "*" + fileInfo.Extension));
					}
					dialog.Filters.Add(new CommonFileDialogFilter(SingletonHolder36.anLZAN2gR(SingletonHolder36.Instance07), "*.*"));

					if (dialog.ShowDialog() != CommonFileDialogResult.Ok) {
						return;
					}

					// The next prompt opens in the folder the user just picked.
					dialog.InitialDirectory = Path.GetDirectoryName(dialog.FileName);
					filepath = dialog.FileName;

					File.Copy(path, filepath, true);
				}
				catch (Exception ex) {
					this.LogError(ex, SingletonHolder635.anLZAN2gR(229622, SingletonHolder635.SharedInstance1));
				}
			}
        }

		private async Task DownloadOpenDocumentsToFilesystemAsync(List<string> guids) {
			string folder = SingletonHolder36.anLZAN2gR(SingletonHolder36.dNchn5OgPUT);
			// If no folder is returned, nothing is downloaded.
			if (folder == null) {
				return;
			}

			foreach (var guid in guids) {
				string filepath = null;
				try {
					string path = await this.OpenDocument(DocumentManagement.OpenDocumentDownloadType.OnlyDownload, true, string.Empty, guid);

					filepath = Path.Combine(folder, Path.GetFileName(path));
					int counter = 1;
					// Tries numbered names 1 through 99. If all are taken, the copy below throws,
					// and the catch block logs it.
					while (File.Exists(filepath) && counter < 100) {
						filepath = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(path)}{SingletonHolder635.anLZAN2gR(5336, SingletonHolder635.SharedInstance1)}{counter++}{Path.GetExtension(path)}");
					}

					// Passing false means an existing file is never replaced.
					File.Copy(path, filepath, false);
				}
				catch (Exception ex) {
					this.LogError(ex, SingletonHolder635.anLZAN2gR(229658, SingletonHolder635.SharedInstance1));
				}
			}
		}

    }
}
