using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The stream overloads that the file overloads of DocumentManagement hand their open file to:
    /// a document is stored as a new record of its document object, and read back into a local
    /// file. A compressed payload is deflated and then encrypted with the documents' password,
    /// the reverse of what OpenDocument undoes.
    /// </summary>
    public abstract partial class DocumentManagement
    {
        /// <summary>
        /// The documents' password, from the client's local settings (empty where none is set).
        /// </summary>
        private static String Byte1CompressionPassword => LocalSettings.Instance.Settings.DocumentPassword ?? String.Empty;

        public static async Task SaveDocument(VelrinexDesktop saw, IServerConnector connector, String objectName, String fileName, String password, Stream stream, Boolean compressed, String boxGuid = null, Boolean openNewTab = false, Boolean autoSaveOption = false)
        {
            ServerConnectorDataTable dataTable = new ServerConnectorDataTable(connector, objectName);
            await StoreDocument(saw, dataTable, null, null, fileName, password, stream, compressed);
        }

        public static async Task SaveDocumentChildObject(VelrinexDesktop saw, IServerConnector connector, String recordGuid, cChildDatabaseObject childDatabaseObject, String fileName, String password, Stream stream, Boolean compressed, Boolean openNewTab = false, Boolean autoSaveOption = false)
        {
            ServerConnectorDataTable dataTable = new ServerConnectorDataTable(connector, childDatabaseObject.DatabaseObjectName);
            await StoreDocument(saw, dataTable, childDatabaseObject.LinkFieldName, recordGuid, fileName, password, stream, compressed);
        }

        public static async Task SaveDocumentChildObject(VelrinexDesktop saw, IServerConnector connector, String parentGuid, String parentFieldName, String fileName, String databaseObjectName, String password, Stream stream, Boolean compressed, Boolean isEmbedded, Boolean openNewTab = false, Boolean saveOption = false)
        {
            ServerConnectorDataTable dataTable = new ServerConnectorDataTable(connector, databaseObjectName);
            await StoreDocument(saw, dataTable, parentFieldName, parentGuid, fileName, password, stream, compressed);
        }

        /// <summary>
        /// Adds the record (linked to its parent where one is given), names the file and sends its
        /// bytes. A failure is shown on the desktop.
        /// </summary>
        private static async Task StoreDocument(VelrinexDesktop saw, ServerConnectorDataTable dataTable, String parentFieldName, String parentGuid, String fileName, String password, Stream stream, Boolean compressed)
        {
            try
            {
                byte[] data;
                using (stream)
                using (MemoryStream ms = new MemoryStream())
                {
                    if (compressed)
                    {
                        using (DeflateStream df = new DeflateStream(ms, CompressionMode.Compress, true))
                        {
                            stream.CopyTo(df);
                        }
                        data = UtilityAES.Encrypt(ms.ToArray(), password);
                    }
                    else
                    {
                        stream.CopyTo(ms);
                        data = ms.ToArray();
                    }
                }

                if (String.IsNullOrEmpty(parentFieldName))
                {
                    await dataTable.AddNew();
                }
                else
                {
                    await dataTable.AddNew(parentFieldName, parentGuid);
                }
                await dataTable.SetFieldValue(ExtensionSync.FileName, Path.GetFileNameWithoutExtension(fileName));
                await dataTable.SetFieldValue(ExtensionSync.Extension, ExtensionClass.GetFileExtension(fileName));
                await dataTable.SetFieldValue("Comprimido", compressed ? "1" : "0");
                await dataTable.UpdateWithData(data);
            }
            catch (Exception error)
            {
                if (saw != null)
                {
                    await saw.ShowAlertNotificationAsync(error.Message);
                }
            }
        }

        /// <summary>
        /// Writes the document to a file of its name in the temporary folder and, as the download
        /// type asks, opens it in the program associated with it or adds it to fileCollection.
        /// ServerCachePreferred only reads the document and returns its content as Base64
        /// (OpenDocumentBase64); the others return the local path.
        /// </summary>
        public static async Task<String> OpenDocument(VelrinexDesktop saw, String fileName, String extension, Stream stream, OpenDocumentDownloadType downloadType, StringCollection fileCollection, Boolean forceExternalProcess = false)
        {
            using (stream)
            using (MemoryStream ms = new MemoryStream())
            {
                await stream.CopyToAsync(ms);
                if (downloadType == OpenDocumentDownloadType.ServerCachePreferred)
                {
                    return Convert.ToBase64String(ms.ToArray());
                }

                String name = String.IsNullOrEmpty(extension) || fileName.EndsWith("." + extension, StringComparison.OrdinalIgnoreCase) ? fileName : fileName + "." + extension;
                String path = Path.Combine(Path.GetTempPath(), Path.GetFileName(name));
                await File.WriteAllBytesAsync(path, ms.ToArray());
                fileCollection?.Add(path);
                if (downloadType == OpenDocumentDownloadType.DownloadAndOpen || downloadType == OpenDocumentDownloadType.CheckOutAndOpen)
                {
                    StartProcess(path);
                }
                return path;
            }
        }
    }
}
