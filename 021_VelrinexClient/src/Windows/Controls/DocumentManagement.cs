/*
 * Moves documents between local files, byte values and the server for the desktop client. The save
 * overloads check that a path names an existing file, open it and pass the bare file name, the
 * open stream and Byte1CompressionPassword to the stream-taking overloads of the same class. The
 * open overloads get bytes either from a document row read through the connector or from a value
 * the caller supplies. When those bytes are marked compressed, they are decrypted with AES using
 * Byte1CompressionPassword, then inflated with Deflate, and a stream overload acts on them
 * according to OpenDocumentDownloadType. Errors while opening appear as an alert on the desktop
 * window when one is given, and the method returns null.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public abstract partial class DocumentManagement
    {
        /// <summary>
        /// Does nothing when the path is null, empty or names no existing file, so a missing file
        /// is passed over without an error or a message.
        /// </summary>
        public static async Task SaveDocument(VelrinexDesktop saw, IServerConnector connector, String objectName, String fileName, Boolean compressed)
        {
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                // No catch surrounds this, so an open failure, such as the file vanishing after
                // the check, reaches the caller. Only the bare name travels on with the stream;
                // for example, C:\Temp\a.pdf becomes a.pdf.
                FileStream fileStream = File.Open(fileName, FileMode.Open);
                await SaveDocument(saw, connector, objectName, Path.GetFileName(fileName), Byte1CompressionPassword, fileStream, compressed);
            }
        }

        /// <summary>
        /// Same check and hand-off as the overload above, with boxGuid passed through unchanged.
        /// </summary>
        public static async Task SaveDocument(VelrinexDesktop saw, IServerConnector connector, String objectName, String fileName, Boolean compressed, String boxGuid)
        {
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                FileStream fileStream = File.Open(fileName, FileMode.Open);
                await SaveDocument(saw, connector, objectName, Path.GetFileName(fileName), Byte1CompressionPassword, fileStream, compressed, boxGuid);
            }
        }   

        /// <summary>
        /// Adds openNewTab and autoSaveOption to the call and passes both through as given.
        /// </summary>
        public static async Task SaveDocument(VelrinexDesktop saw, IServerConnector connector, String objectName, String fileName, Boolean compressed, String boxGuid, Boolean openNewTab, Boolean autoSaveOption)
        {
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                FileStream fileStream = File.Open(fileName, FileMode.Open);
                await SaveDocument(saw, connector, objectName, Path.GetFileName(fileName), Byte1CompressionPassword, fileStream, compressed, boxGuid, openNewTab, autoSaveOption);
            }
        }

        /// <summary>
        /// Saves a file for a child object of the record named by recordGuid, using the same
        /// existence check and the same hand-off of stream and password.
        /// </summary>
        public static async Task SaveDocumentChildObject(VelrinexDesktop saw, IServerConnector connector, String recordGuid, cChildDatabaseObject childDatabaseObject, String fileName, Boolean compressed)
        {
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                FileStream fileStream = File.Open(fileName, FileMode.Open);
                await SaveDocumentChildObject(saw, connector, recordGuid, childDatabaseObject, Path.GetFileName(fileName), Byte1CompressionPassword, fileStream, compressed);
            }
        }

        public static async Task SaveDocumentChildObject(VelrinexDesktop saw, IServerConnector connector, String recordGuid, cChildDatabaseObject childDatabaseObject, String fileName, Boolean compressed, Boolean openNewTab, Boolean autoSaveOption)
        {
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                FileStream fileStream = File.Open(fileName, FileMode.Open);
                await SaveDocumentChildObject(saw, connector, recordGuid, childDatabaseObject, Path.GetFileName(fileName), Byte1CompressionPassword, fileStream, compressed, openNewTab, autoSaveOption);
            }
        }

        /// <summary>
        /// Identifies the parent by guid and field name and the target by database object name;
        /// isEmbedded is passed through unchanged.
        /// </summary>
        public static async Task SaveDocumentChildObject(VelrinexDesktop saw, IServerConnector connector, String parentGuid, String parentFieldName, String fileName, String databaseObjectName, Boolean compressed, Boolean isEmbedded)
        {
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                FileStream fileStream = File.Open(fileName, FileMode.Open);
                await SaveDocumentChildObject(saw, connector, parentGuid, parentFieldName, Path.GetFileName(fileName), databaseObjectName, Byte1CompressionPassword, fileStream, compressed, isEmbedded);
            }
        }

        /// <summary>
        /// Here saveOption fills the place that the other variants give to autoSaveOption.
        /// </summary>
        public static async Task SaveDocumentChildObject(VelrinexDesktop saw, IServerConnector connector, String parentGuid, String parentFieldName, String fileName, String databaseObjectName, Boolean compressed, Boolean isEmbedded, Boolean openNewTab, Boolean saveOption)
        {
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                FileStream fileStream = File.Open(fileName, FileMode.Open);
                await SaveDocumentChildObject(saw, connector, parentGuid, parentFieldName, Path.GetFileName(fileName), databaseObjectName, Byte1CompressionPassword, fileStream, compressed, isEmbedded, openNewTab, saveOption);
            }
        }

        /// <summary>
        /// Uses ServerCachePreferred and forceExternalProcess set to true, with no window. Because
        /// of that, an error is not shown and the caller only sees null.
        /// </summary>
        public static async Task<String> OpenDocumentBase64(IServerConnector connector, String objectName, String guid)
        {
            return await OpenDocument(connector, null, objectName, guid, OpenDocumentDownloadType.ServerCachePreferred, true);
        }

        /// <summary>
        /// Forwards a null fileCollection to the full overload.
        /// </summary>
        public static async Task<String> OpenDocument(IServerConnector connector, VelrinexDesktop saw, String objectName, String guid, OpenDocumentDownloadType downloadType, Boolean forceExternalProcess = false)
        {
            return await OpenDocument(connector, saw, objectName, guid, downloadType, null, forceExternalProcess);
        }

        public static async Task<String> OpenDocument(IServerConnector connector, VelrinexDesktop saw, String objectName, String guid, OpenDocumentDownloadType downloadType, StringCollection fileCollection, Boolean forceExternalProcess = false)
        {
            try
            {
                // Only the first row of the returned table is used; the false and null arguments
                // go to GetDocument as they are.
                ServerConnectorDataTable documemntDataTable = await connector.GetDocument(objectName, Byte1CompressionPassword, guid, false, null);
                // An empty table skips everything and ends in null without any alert.
                if (documemntDataTable.Rows.Count > 0)
                {
                    // The content column is cast straight to a byte array, so a DBNull or other
                    // value throws and lands in the catch below.
                    MemoryStream stream = new MemoryStream((Byte[])documemntDataTable.Rows[0][ExtensionSync.FieldName]);
                    // Only the exact text 1 marks content as compressed; 0, an empty cell or
                    // anything else leaves the bytes untouched.
                    if (documemntDataTable.Rows[0]["Comprimido"].ToString().Equals("1"))
                    {
                        // Decrypting comes before inflating, so the stored form is expected to be
                        // the Deflate output encrypted with Byte1CompressionPassword.
                        stream = new MemoryStream(UtilityAES.Decrypt(stream.ToArray(), Byte1CompressionPassword));

                        byte[] data = null;
                        // Rewinds the decrypted stream so DeflateStream reads it from the first
                        // byte.
                        stream.Seek(0, SeekOrigin.Begin);
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // Disposing the DeflateStream also closes the decrypted stream beneath
                            // it, which is why the inflated bytes are copied out and wrapped in a
                            // new MemoryStream.
                            using (DeflateStream df = new DeflateStream(stream, CompressionMode.Decompress))
                            {
                                df.CopyTo(ms);
                            }
                            data = ms.ToArray();
                        }
                        stream = new MemoryStream(data);
                    }
                    // Rewinds whichever stream survived, so the consumer reads from byte zero on
                    // both branches.
                    stream.Seek(0, SeekOrigin.Begin);

                    // Name and extension come from their own columns rather than being parsed from
                    // the bytes.
                    String fileName = (String)documemntDataTable.Rows[0][ExtensionSync.FileName];
                    String extension = (String)documemntDataTable.Rows[0][ExtensionSync.Extension];

                    return await OpenDocument(saw, fileName, extension, stream, downloadType, fileCollection, forceExternalProcess);
                }
            }

            catch (Exception error)
            {
                // Without a window there is nowhere to show the message, so the error is dropped
                // and null is returned.
                if (saw != null)
                {
                    await saw.ShowAlertNotificationAsync(error.Message);
                }
            }

            return null;
        }

        /// <summary>
        /// Defaults to ServerCachePreferred.
        /// </summary>
        public static async Task<String> OpenDocument(VelrinexDesktop saw, String filename, String mailFrom, String mailTo, String mailCc, String mailBcc, Object value, Boolean compressed)
        {
            return await OpenDocument(saw, filename, mailFrom, mailTo, mailCc, mailBcc, value, compressed, OpenDocumentDownloadType.ServerCachePreferred);
        }

        /// <summary>
        /// Forwards a null fileCollection.
        /// </summary>
        public static async Task<String> OpenDocument(VelrinexDesktop saw, String filename, String mailFrom, String mailTo, String mailCc, String mailBcc, Object value, Boolean compressed, OpenDocumentDownloadType downloadType)
        {
            return await OpenDocument(saw, filename, mailFrom, mailTo, mailCc, mailBcc, value, compressed, downloadType, null);
        }

        /// <summary>
        /// Opens bytes the caller already holds; the compressed flag comes from the caller instead
        /// of a table column, and the same decrypt-then-inflate steps apply.
        /// </summary>
        public static async Task<String> OpenDocument(VelrinexDesktop saw, String filename, String mailFrom, String mailTo, String mailCc, String mailBcc, Object value, Boolean compressed, OpenDocumentDownloadType downloadType, StringCollection fileCollection, Boolean forceExternalProcess = false)
        {
            try
            {
                // value must be a byte array, or the cast throws into the catch below.
                MemoryStream stream = new MemoryStream((Byte[])value);
                if (compressed)
                {
                    stream = new MemoryStream(UtilityAES.Decrypt(stream.ToArray(), Byte1CompressionPassword));

                    byte[] data = null;
                    stream.Seek(0, SeekOrigin.Begin);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (DeflateStream df = new DeflateStream(stream, CompressionMode.Decompress))
                        {
                            df.CopyTo(ms);
                        }
                        data = ms.ToArray();
                    }

                    stream = new MemoryStream(data);
                }
                stream.Seek(0, SeekOrigin.Begin);

                String fileName = filename;
                // Unlike the server path, the extension is derived from the file name through
                // ExtensionClass.
                String extension = ExtensionClass.GetFileExtension(fileName);

                return await OpenDocument(saw, fileName, extension, stream, downloadType, fileCollection, forceExternalProcess);
            }

            catch (Exception error)
            {
                if (saw != null)
                {
                    await saw.ShowAlertNotificationAsync(error.Message);
                }
            }

            return null;
        }

        /// <summary>
        /// Ignores the returned Process, so the call returns at once without waiting for the
        /// program to exit.
        /// </summary>
        public static void StartProcess(String fileName)
        {
            // This passes the name to the shell, with no arguments and no working directory, so a
            // document opens in the program associated with it.
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }   

        /// <summary>
        /// Passed through to the stream overload that picks the action; each member has an explicit
        /// number, so its integer value stays fixed if members are reordered.
        /// </summary>
        public enum OpenDocumentDownloadType {
            DownloadAndOpen = 0,
            DownloadAndCopyToClipboard = 1,
            OnlyDownload = 2,
            CheckOutAndOpen = 3,
            ServerCachePreferred = 4
        }
    }
}
