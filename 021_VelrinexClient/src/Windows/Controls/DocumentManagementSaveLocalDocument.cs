/*
 * Writes a document's content, which arrives as a Latin-1 string carrying raw bytes and may be
 * compressed, to a file under the temp directory, then acts on that file according to the download
 * type. DownloadDocument decodes the bytes, clears away any old file of the same name, writes the
 * new one, and then opens it, adds it to a file-drop list, or just leaves it on disk.
 * Spreadsheet-like extensions are loaded into a VelrinexSpreadsheet window rather than passed to
 * DocumentManager.OpenFile, and .eml files go to SendMail in the DownloadAndOpen case.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Common.Logging;

namespace Velrinex.Client.Windows.Controls
{
    public abstract partial class DocumentManagement
    {
        #region Designer Open/Save/Export methods

        /// <summary>
        /// Returns the full path of the written file, or the bare directory path when the value is
        /// not a string and nothing is written.
        /// </summary>
        public static async Task<string> DownloadDocument(object saw, object value, string filename, bool compressed,
            OpenDocumentDownloadType downloadType, StringCollection fileCollection,
            string mailFrom, string mailTo, string mailCc, string mailBcc, bool forceExternalProcess = false)
        {
            var temporaryDirectory = Path.GetTempPath();

            // Only open and clipboard downloads use the Documents subfolder; OnlyDownload and
            // CheckOutAndOpen write straight into the temp root.
            if (downloadType == OpenDocumentDownloadType.DownloadAndOpen ||
                downloadType == OpenDocumentDownloadType.DownloadAndCopyToClipboard)
                temporaryDirectory = Path.Combine(Path.GetTempPath(), "Documents");

            // DBNull throws, but any other non-string value, null included, falls through to the
            // early return below.
            if (Convert.IsDBNull(value))
                throw new Exception("No document content available.");

            var content = value as string; // Latin-1 String mit Byte-Daten
            if (content == null)
                return temporaryDirectory;

            byte[] data;
            if (!compressed)
            {
                data = Encoding.Latin1.GetBytes(content);
            }
            else
            {
                data = Velrinex.Types.CompressMethods.DecompressByte(Encoding.Latin1.GetBytes(content));
            }

            Directory.CreateDirectory(temporaryDirectory);

            // Path.GetFileName drops any folder part of the given name, so "a\b\report.pdf" is
            // written as "<temp>\report.pdf".
            var filenameWithPath = $@"{temporaryDirectory}\{Path.GetFileName(filename)}";

            try
            {
                if (File.Exists(filenameWithPath))
                {
                    // The flag must be cleared before deleting, because opened copies are marked
                    // read-only below and File.Delete refuses read-only files.
                    new FileInfo(filenameWithPath).IsReadOnly = false;

                    try
                    {
                        File.Delete(filenameWithPath);
                    }
                    catch (IOException e)
                    {
                        // A locked file makes the method open the copy already on disk and return
                        // its path, so the new content is not written in that case.
                        LogManager.GetLogger(typeof(DocumentManagement)).Warn("Download document", e);
                        LogManager.GetLogger(typeof(DocumentManagement)).Warn("The file is in use and cannot be replaced", e);

                        try
                        {
                            Velrinex.Client.Common.Helpers.DocumentManager.OpenFile(filenameWithPath);
                            return filenameWithPath;
                        }
                        catch (Exception ex)
                        {
                            LogManager.GetLogger(typeof(DocumentManagement)).Error("Exception while opening the existing file", ex);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Other failures while preparing are only logged, and the write below still goes
                // ahead.
                LogManager.GetLogger(typeof(DocumentManagement)).Error("Exception while preparing the document file", e);
            }

            // FileMode.Create truncates an existing file, so even if the earlier delete failed
            // no tail of a longer old file remains after the new bytes.
            using (FileStream fsWrite = new FileStream(filenameWithPath, FileMode.Create, FileAccess.Write))
            {
                fsWrite.Write(data, 0, data.Length);
                fsWrite.Flush();
            }

            string extension;

            switch (downloadType)
            {
                case OpenDocumentDownloadType.DownloadAndOpen:
                {
                    // A copy opened this way stays read-only, while CheckOutAndOpen below clears
                    // the flag and leaves the file writable.
                    new FileInfo(filenameWithPath).IsReadOnly = true;

                    // This flag skips the extension checks and hands every file type to OpenFile.
                    if (forceExternalProcess)
                    {
                        Velrinex.Client.Common.Helpers.DocumentManager.OpenFile(filenameWithPath);
                        break;
                    }

                    extension = Path.GetExtension(filenameWithPath);

                    if (string.Equals(extension, ".mungspreadsheet", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(extension, ".mungtemplate", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(extension, ".xlsx", StringComparison.OrdinalIgnoreCase))
                    {
                        // saw is passed as-is here and also converted to an int for the
                        // spreadsheet; Convert.ToInt32 throws if it cannot be converted.
                        var desktop = await VelrinexDesktop.GetDesktopAsync(saw, Path.GetFileName(filenameWithPath), null);
                        var mss = new VelrinexSpreadsheet(desktop, Convert.ToInt32(saw));
                        mss = await VelrinexService.WaitForSaw(desktop, mss, Path.GetFileName(filenameWithPath)) as VelrinexSpreadsheet;

                        // The result of WaitForSaw is cast with as, so any other type becomes null
                        // and the load is skipped.
                        if (mss != null)
                            mss.LoadDocument(filenameWithPath);
                    }
                    else if (string.Equals(extension, ".eml", StringComparison.OrdinalIgnoreCase))
                    {
                        await SendMail(saw, filenameWithPath, mailFrom, mailTo, mailCc, mailBcc);
                    }
                    else
                    {
                        Velrinex.Client.Common.Helpers.DocumentManager.OpenFile(filenameWithPath);
                    }

                    break;
                }
                case OpenDocumentDownloadType.DownloadAndCopyToClipboard:
                {
                    // Without a caller collection the clipboard is set to this single file; a
                    // supplied collection is only added to and the clipboard is left untouched
                    // here.
                    if (fileCollection == null)
                    {
                        fileCollection = new StringCollection();
                        fileCollection.Add(filenameWithPath);
                        System.Windows.Clipboard.SetFileDropList(fileCollection);
                    }
                    else
                    {
                        fileCollection.Add(filenameWithPath);
                    }

                    break;
                }
                case OpenDocumentDownloadType.OnlyDownload:
                    break;
                // Unlike DownloadAndOpen, this case has no .eml branch, and other extensions are
                // not opened unless forceExternalProcess is set.
                case OpenDocumentDownloadType.CheckOutAndOpen:
                {
                    new FileInfo(filenameWithPath).IsReadOnly = false;

                    if (forceExternalProcess)
                    {
                        Velrinex.Client.Common.Helpers.DocumentManager.OpenFile(filenameWithPath);
                        break;
                    }

                    extension = Path.GetExtension(filenameWithPath);

                    if (string.Equals(extension, ".mungspreadsheet", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(extension, ".mungtemplate", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(extension, ".xlsx", StringComparison.OrdinalIgnoreCase))
                    {
                        var desktop = await VelrinexDesktop.GetDesktopAsync(saw, Path.GetFileName(filenameWithPath), null);
                        var mungSpreadsheet = new VelrinexSpreadsheet(desktop, Convert.ToInt32(saw));
                        mungSpreadsheet = await VelrinexService.WaitForSaw(desktop, mungSpreadsheet, Path.GetFileName(filenameWithPath)) as VelrinexSpreadsheet;

                        if (mungSpreadsheet != null)
                            mungSpreadsheet.LoadDocument(filenameWithPath);
                    }

                    break;
                }
            }

            // OnlyDownload and the clipboard case also end here and return the path of the written
            // file.
            return filenameWithPath;
        }

        #endregion
    }
}
