/*
 * Finds the mail's attachments whose generated file name matches the requested name, writes each
 * to an EmbeddedFiles subfolder of the temp directory and opens it. Saved .eml files open in the
 * desktop's mail view; other files open in their associated application. Path checks keep the
 * written file inside that folder. Each attachment's failure is logged and shown without stopping
 * the rest.
 */
using Limilabs.Mail;
using Limilabs.Mail.MIME;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexEMail : UserControl
    {
        #region Subklassen

        /// <summary> Der ContentType der RichEditbox(HTML, RTF oder Text). </summary>
        public enum EContentType
        {
            /// <summary> HTML. </summary>
            HTML = 0,

            /// <summary> RTF. </summary>
            RTF = 1,

            /// <summary> Text. </summary>
            Text = 2,
        }


        #endregion


        #region Methoden

        /// <summary> Speichert den Anhang mit dem angegebenen Dateinamen im temporären Ordner und öffnet ihn. </summary>
        /// <param name="fileName"> Dateiname. </param>
        internal async Task OpenAttachmentAsync(string fileName)
        {
            // The query is deferred: CreateAttachment runs for every MIME part, but only once the
            // foreach starts enumerating.
            var attachments = this.mailClient.Attachments
                .Select(mime => new { mime, attachment = this.CreateAttachment(mime) })
                .Where(obj => obj.attachment.FileName == fileName)
                .Select(obj => obj.mime);

            foreach (var mime in attachments)
            {
                try
                {
                    var path = Path.Combine(Path.GetTempPath(), this.attachmentFolder, "EmbeddedFiles");

                    // Wenn der temporäre Ordner nicht vorhanden, ihn anlegen.
                    Directory.CreateDirectory(path);

                    // The trailing separator keeps a sibling folder such as "EmbeddedFilesX" from
                    // passing the prefix check below.
                    var basePath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path)) + Path.DirectorySeparatorChar;
                    // GetFileName drops any directory part, so "..\\a.txt" becomes "a.txt" inside
                    // the folder.
                    var targetPath = Path.GetFullPath(Path.Combine(basePath, Path.GetFileName(fileName)));

                    // A name that resolves to the folder itself, such as an empty one, fails the
                    // length test.
                    if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) || targetPath.Length == basePath.Length)
                    {
                        throw new IOException("Ungültiger Dateiname des Anhangs: " + fileName);
                    }

                    fileName = targetPath;

                    // Kopiert den Anhang auf das lokale Laufwerk, falls noch nicht vorhanden
                    if (!File.Exists(fileName))
                    {
                        var length = mime.Data.Length;

                        using (var stream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write))
                        {
                            stream.Write(mime.Data, 0, length);
                        }
                    }

                    if (string.Equals(Path.GetExtension(fileName), ".eml", StringComparison.OrdinalIgnoreCase))
                    {
                        await this.Desktop.OpenEMailAsync(fileName, string.Empty, string.Empty, string.Empty, string.Empty);
                    }
                    else
                    {
                        // UseShellExecute lets the operating system choose the program associated
                        // with the extension.
                        Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
                    }
                }
                catch (Exception ex)
                {
                    // The catch sits inside the loop, so the remaining matches are still
                    // processed.
                    this.LogError(ex, "Anhang konnte nicht geöffnet werden.");

                    VelrinexMessageBox.Show(Properties.Resources.Fehler + ex.Message, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                }
            }
        }

        #endregion
    }
}
