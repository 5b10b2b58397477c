using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers.Instruments;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Parsing;
using CommunityToolkit.Mvvm.DependencyInjection;
using Properties = Velrinex.Client.Windows.Controls.Properties;

namespace Velrinex.Client.Common.Helpers
{
    /// <summary>
    /// Provides an interface for interacting with the database associated with documents.
    /// </summary>
    public abstract class DocumentManager
    {
        #region Fields

        public const string VelrinexDirName = "velrinex";

        private static readonly Type _outerTypeReference = typeof(DocumentManager);

        private static IFile _fileHandler;

        private static string _velrinexDocumentsPath;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the server connector the DocumentManager is working with.
        /// </summary>
        public static IServerConnector Connector
        {
            get
            {
                return Ioc.Default.GetService<IServerConnector>();
            }
        }

        /// <summary>
        /// Gets the file handler the DocumentManager is working with.
        /// </summary>
        public static IFile FileHandler
        {
            get
            {
                // The file handler is resolved once and cached; the connector, by contrast, is
                // resolved on every access.
                if (_fileHandler is null)
                {
                    _fileHandler = Ioc.Default.GetService<IFile>();
                }

                return _fileHandler;
            }
        }

        /// <summary>
        /// Gets the 'velrinex' dir path of the users documents folder.
        /// </summary>
        public static string VelrinexDocumentsPath
        {
            get
            {
                if (_velrinexDocumentsPath is null)
                {
                    // Nothing in this class assigns the documents path, so reading it throws.
                    throw new UnimplementedException(_outerTypeReference);
                }

                return _velrinexDocumentsPath;
            }
        }

        #endregion // Properties

        #region Members

        /// <summary>
        /// Opens the document, including downloading it from the database (to a temp file).
        /// </summary>
        /// <param name="dbObjectName">Name of the database object.</param>
        /// <param name="guid">The GUID of the document.</param>
        /// <returns>The path to the opened document.</returns>
        public static async Task<string> OpenDocumentAsync(string dbObjectName, string guid)
        {
            return await OpenDocument(dbObjectName, guid);
        }

        #region Open/get/download document

        /// <summary>
        /// Downloads the document and opens the downloaded file.
        /// </summary>
        /// <param name="dbObjectName">Name of the database object.</param>
        /// <param name="guid">The GUID of the document.</param>
        /// <returns>The path to the downloaded document.</returns>
        public static async Task<string> OpenDocument(string dbObjectName, string guid)
        {
            string tempFilePath = await DownloadDocument(dbObjectName, guid, null);

            OpenFile(tempFilePath);

            return tempFilePath;
        }
        

        public static void OpenFile(string filePath)
        {
            // The action passed to the UI thread throws; the file path is not used.
            Func<Task> openAction = () => throw new UnimplementedException(_outerTypeReference);

            Utility.UIThread.Invoke(openAction, false);
        }


        /// <summary>
        /// Downloads the document.
        /// </summary>
        /// <param name="objectName">Name of the database object.</param>
        /// <param name="guid">The GUID of the document.</param>
        /// <param name="fileName">Name of the file that should be used when downloading. If not specified, a temp file path will be used.</param>
        /// <returns>The path to the downloaded file.</returns>
        public static async Task<string> DownloadDocument(string objectName, string guid, string fileName = null)
        {
            // Path.GetTempFileName creates an empty file on disk, so a path always exists on
            // return unless a caller-supplied name is given.
            fileName = fileName ?? Path.GetTempFileName();

            var dbObjects = new ServerConnectorDataTable(Connector, objectName);
            var filter = new cFilter();

            filter.Comparisons.Add(new cFilterComparison(NameDatabaseField.GUID, eFieldComparison.Equal, guid));
            dbObjects.GetBlobFieldValue = true;

            await dbObjects.Open(filter);

            // With no matching row, or no file content, the path is returned without anything
            // written to it.
            if (dbObjects.Table.Rows.Count <= 0)
            {
                return fileName;
            }

            if (Convert.ToBoolean(dbObjects.Fields[NameDatabaseField.NO_FILE_CONTENT].Value))
            {
                return fileName;
            }

            cField fileGuidField = dbObjects.Fields[NameDatabaseField.FILE_GUID];

            // Documents without a file GUID carry their content in their own row; otherwise the
            // content lives in the files table.
            if (fileGuidField == null || fileGuidField.ToString() == string.Empty)
            {
                WriteFileAsync(fileName, dbObjects.Fields[NameDatabaseField.CONTENT].Value, dbObjects.Fields[NameDatabaseField.IS_COMPRESSED].ToBoolean());

                return fileName;
            }

            var filecp = new ServerConnectorDataTable(Connector, NameDatabaseField.FILES_TABLE);
            var cpFilter = new cFilter();

            cpFilter.Comparisons.Add(new cFilterComparison(NameDatabaseField.GUID, eFieldComparison.Equal, fileGuidField.Value));
            filecp.GetBlobFieldValue = true;

            await filecp.Open(cpFilter);

            object extension = filecp.Fields[NameDatabaseField.FILEEXTENSION].Value;

            // The extension comes from the file row and is appended to the path, so the returned
            // path differs from the temp name created above, e.g. "tmp1A2.tmp" with "docx" becomes
            // "tmp1A2.tmp.docx". A null extension still appends a trailing dot.
            fileName = fileName + ("." + extension?.ToString());

            // The compression flag is read from the document row, not from the file row whose
            // content is written.
            WriteFileAsync(fileName, filecp.Fields[NameDatabaseField.CONTENT].Value, dbObjects.Fields[NameDatabaseField.IS_COMPRESSED].ToBoolean());

            return fileName;
        }


        /// <summary>
        /// Writes the content to a file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="content">The encoded file content.</param>
        /// <param name="isCompressed">Whether the content is compressed.</param>
        private static void WriteFileAsync(string filePath, object content, bool isCompressed)
        {
            // A null content is an error, but an empty or whitespace string is treated as "nothing
            // to write" and the target file is left as it is.
            if (content == null)
            {
                throw new Exception("No file content to write.");
            }

            string text = content as string;

            if (String.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // Content is stored base64-encoded and, when flagged, compressed; decoding must come
            // before decompression.
            byte[] bytes = Convert.FromBase64String(text);

            if (isCompressed)
            {
                bytes = CompressMethods.DecompressByte(bytes);
            }

            // Any existing file is deleted first so that OpenOrCreate cannot leave stale trailing
            // bytes from a longer previous file.
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }

            using (FileStream fileStream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write))
            {
                fileStream.Write(bytes, 0, bytes.Length);
            }
        }

        #endregion // Open/get/download document

        #region CheckIn/CheckOut

        /// <summary>
        /// Checks out the document.
        /// </summary>
        /// <param name="dbObjectName">Name of the database object.</param>
        /// <param name="guid">The GUID of the document.</param>
        /// <param name="computerId">A unique id identifying the computer/user that the document should be checked out on/by.</param>
        /// <returns>Whether checking out was successful, the path to the local file and a message.</returns>
        public static async Task<Tuple<bool, string, string>> CheckOutDocument(string dbObjectName, string guid, string computerId)
        {
            string filepath = string.Empty;
            string descriptions = string.Empty;

            try
            {
                var fieldNames = new cFieldNames
                {
                      NameDatabaseField.GUID
                    , NameDatabaseField.FILE_GUID
                    , NameDatabaseField.CHECKED_OUT_BY
                    , NameDatabaseField.CHECKED_OUT_BY_NAME
                    , NameDatabaseField.CHECKED_OUT_COMPUTER_NAME
                    , NameDatabaseField.CHECKOUT_PATH
                    , NameDatabaseField.CHECKOUT_COMPUTER_ID
                    , NameDatabaseField.IS_CHECKED_OUT
                };

                var fetchResult = await FetchDocumentRowsAsync(dbObjectName, guid, fieldNames);
                ServerConnectorDataTable data = fetchResult.Item1;

                descriptions = fetchResult.Item2;

                if (!String.IsNullOrEmpty(descriptions))
                {
                    return new Tuple<bool, string, string>(false, filepath, descriptions);
                }

                string checkoutPath = data.Fields[NameDatabaseField.CHECKOUT_PATH].ToString();

                // "Checked out here" requires both the computer id and the current user name to
                // match, ignoring case; either alone is not enough.
                bool isCheckedOutHere = string.Equals(data.Fields[NameDatabaseField.CHECKOUT_COMPUTER_ID].ToString(), computerId, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(data.Fields[NameDatabaseField.CHECKED_OUT_BY].ToString(), Connector.LoginData.Username, StringComparison.OrdinalIgnoreCase);

                bool isCheckedOut = data.Fields[NameDatabaseField.IS_CHECKED_OUT].ToBoolean();

                // Already checked out by this user on this computer
                if (isCheckedOutHere)
                {
                    // An own check-out still returns true when the local file is gone, but with an
                    // empty path and a message naming the missing file.
                    if (FileHandler.Exists(checkoutPath))
                    {
                        filepath = checkoutPath;
                    }
                    else
                    {
                        descriptions = "The checked out file was not found: " + checkoutPath;
                    }

                    Log.Info(_outerTypeReference, "Document is already checked out on this computer.", new ForDataException(new { filepath, dbObjectName, guid }));

                    return new Tuple<bool, string, string>(true, filepath, descriptions);
                }

                // Checked out by someone else
                if (isCheckedOut)
                {
                    // Any other check-out blocks this one; the resource text is formatted with the
                    // holder's name and computer name.
                    descriptions = string.Format(
                        Properties.Resources.DocumentCheckedOutByOther,
                        data.Fields[NameDatabaseField.CHECKED_OUT_BY_NAME].ToString(),
                        data.Fields[NameDatabaseField.CHECKED_OUT_COMPUTER_NAME].ToString()).Trim();

                    return new Tuple<bool, string, string>(false, filepath, descriptions);
                }

                // The document is downloaded before the row is marked checked out, so a failed
                // download leaves the database unchanged.
                filepath = await DownloadDocument(dbObjectName, guid, null);

                var fields = new cFields();

                fields[NameDatabaseField.CHECKED_OUT_BY].Value = Connector.LoginData.Username;
                fields[NameDatabaseField.CHECKOUT_PATH].Value = filepath;
                fields[NameDatabaseField.CHECKOUT_COMPUTER_ID].Value = computerId;
                fields[NameDatabaseField.IS_CHECKED_OUT].Value = true;
                // Local time is stored as the check-out time.
                fields[NameDatabaseField.CHECKED_OUT_AT].Value = DateTime.Now;

                await Connector.EditUpdateRecord(dbObjectName, guid, fields);

                Log.Info(_outerTypeReference, "Document checked out.", new ForDataException(new { filepath, dbObjectName, guid }));

                return new Tuple<bool, string, string>(true, filepath, descriptions);
            }
            catch(Exception ex)
            {
                // Every exception becomes a false result with the exception message; nothing
                // propagates to the caller.
                Log.Error(_outerTypeReference, "Checking out the document failed.", Velrinex.Client.Common.Utils.Helpers.GeneralHelpers.WithData(ex, new {dbObjectName, guid, computerId, filepath, descriptions}));

                filepath = String.Empty;
                descriptions = ex.Message;

                return new Tuple<bool, string, string>(false, filepath, descriptions);
            }
        }


        /// <summary>
        /// Checks in a document.
        /// </summary>
        /// <param name="dbObjectName">The name of the object.</param>
        /// <param name="guid">The GUID of the document.</param>
        /// <param name="comment">The comment to store alongside the check in.</param>
        /// <returns>Whether checking in the document was successful, and a message.</returns>
        public static async Task<Tuple<bool, string>> CheckInDocument(string dbObjectName, string guid, string comment)
        {
            string errorMsg = string.Empty;
            
            try
            {
                var documentResult = await FetchDocumentRowsAsync(dbObjectName, guid, null);
                ServerConnectorDataTable documentTable = documentResult.Item1;

                errorMsg = documentResult.Item2;

                if (!String.IsNullOrEmpty(errorMsg))
                {
                    return new Tuple<bool, string>(false, errorMsg);
                }

                var fileFieldNames = new cFieldNames { NameDatabaseField.MD5 };
                string fileGuid = documentTable.Fields[NameDatabaseField.FILE_GUID].ToString();

                var fileResult = await FetchDocumentRowsAsync(NameDatabaseField.FILES_TABLE, fileGuid, fileFieldNames);
                ServerConnectorDataTable fileTable = fileResult.Item1;

                errorMsg = fileResult.Item2;

                if (!String.IsNullOrEmpty(errorMsg))
                {
                    return new Tuple<bool, string>(false, errorMsg);
                }

                cField checkoutPathField = documentTable.Fields[NameDatabaseField.CHECKOUT_PATH];
                // Hashes the file at the stored check-out path, so that file must still exist on
                // this computer; a missing file throws and the check-in reports failure.
                string localMd5 = CalcFormattedFileMD5(checkoutPathField.ToString());

                // Nothing changed - nothing to check in
                if (string.Equals(fileTable.Fields[NameDatabaseField.MD5].ToString(), localMd5, StringComparison.OrdinalIgnoreCase))
                {
                    errorMsg = Properties.Resources.DocumentNotChanged;

                    return new Tuple<bool, string>(false, errorMsg);
                }

                cField uploadPathField = documentTable.Fields[NameDatabaseField.UPLOAD_PATH];

                // The entry keyed by this method's name is set on the row values before the
                // update; changing the method name changes that key.
                await documentTable.SetFieldValue(nameof(CheckInDocument), true);
                await documentTable.SetFieldValue(NameDatabaseField.COMMENT, comment);

                await documentTable.Update();

                // The upload path is set only after UpdateAsync and is persisted by the following
                // SaveAsync, so the local checked-out file becomes the content that is uploaded.
                uploadPathField.Value = checkoutPathField.Value;

                await documentTable.Update();

                string tempFile = uploadPathField.ToString();

                // The uploaded local file is deleted after saving; a failed delete is only logged
                // and the check-in still counts as successful.
                TryRemoveFile(tempFile, dbObjectName, guid, comment);

                Log.Info(_outerTypeReference, "Document checked in.", new ForDataException(new {tempFile, dbObjectName, guid, comment}));

                return new Tuple<bool, string>(true, errorMsg);
            }
            catch (Exception ex)
            {
                Log.Error(_outerTypeReference, "Checking in the document failed.", Velrinex.Client.Common.Utils.Helpers.GeneralHelpers.WithData(ex, new {dbObjectName, guid, comment}));

                errorMsg = ex.Message;

                return new Tuple<bool, string>(false, errorMsg);
            }
        }


        /// <summary>
        /// Cancels the check out of the document, augmenting the database as needed.
        /// </summary>
        public static bool CancelCheckOutDocument(string dbObjectName, string guid, out string errorMsg, string tempFilePath = null)
        {
            bool goodCancel;

            errorMsg = String.Empty;
            
            try
            {
                var fields = new cFields();

                // Setting these to null clears every check-out marker written by CheckOutDocument.
                fields[NameDatabaseField.CHECKED_OUT_BY].Value = null;
                fields[NameDatabaseField.CHECKOUT_PATH].Value = null;
                fields[NameDatabaseField.IS_CHECKED_OUT].Value = null;
                fields[NameDatabaseField.CHECKED_OUT_AT].Value = null;
                fields[NameDatabaseField.CHECKOUT_COMPUTER_ID].Value = null;

                // Waits for the server update, so its errors are caught by this block.
                Velrinex.Client.Common.Utils.Helpers.AsyncHelper.Await(() => Connector.EditUpdateRecord(dbObjectName, guid, fields));

                // With no temp path given, TryRemoveFile only logs a failure; the cancel still
                // succeeds.
                TryRemoveFile(tempFilePath, dbObjectName, guid, null);

                Log.Info(_outerTypeReference, "Check out of document cancelled.", new ForDataException(new {dbObjectName, guid}));

                goodCancel = true;
            }
            catch (Exception ex)
            {
                Log.Error(_outerTypeReference, "Cancelling the check out of the document failed.", Velrinex.Client.Common.Utils.Helpers.GeneralHelpers.WithData(ex, new {dbObjectName, guid}));

                errorMsg = ex.Message;

                goodCancel = false;
            }

            return goodCancel;
        }


        /// <summary>
        /// Gets all documents for the specified database object, that are checked out by the current user on the specified computer id.
        /// </summary>
        /// <param name="dbObjectName">Name of the database object.</param>
        /// <param name="computerId">The id of the computer/user.</param>
        /// <returns>A list of all checked out documents.</returns>
        public static async Task<List<CheckedOutDocumentItem>> GetDocumentsCheckedOutByUser(string dbObjectName, string computerId)
        {
            var cpFields = new cFieldNames
            {
                  NameDatabaseField.GUID
                , NameDatabaseField.FILE_GUID
                , NameDatabaseField.CHECKOUT_PATH
            };

            var filter = new cFilter();

            // Both conditions must match; the same user on another computer id is not listed.
            filter.Comparisons.Add(new cFilterComparison(NameDatabaseField.CHECKOUT_COMPUTER_ID, eFieldComparison.Equal, computerId));
            filter.Comparisons.Add(new cFilterComparison(NameDatabaseField.CHECKED_OUT_BY, eFieldComparison.Equal, Connector.LoginData.Username));

            var dt = new ServerConnectorDataTable(Connector, dbObjectName, cpFields);

            await dt.Open(filter);

            List<CheckedOutDocumentItem> checkedOutDocuments = dt.Table.Rows
                .Select(idr => new CheckedOutDocumentItem(idr[NameDatabaseField.GUID].ToString(), idr[NameDatabaseField.CHECKOUT_PATH].ToString())
                {
                    FileGuid = idr[NameDatabaseField.FILE_GUID].ToString()
                })
                .ToList();

            await GetDocumentsCheckedOutByUser_SetupMd5(checkedOutDocuments);

            return checkedOutDocuments;
        }


        /// <summary>
        /// Gets all documents for the specified database object, that are checked out by the specified computer id.
        /// </summary>
        /// <param name="dbObjectName">Name of the database object.</param>
        /// <param name="computerId">The id of the computer/user.</param>
        /// <returns>A list of all checked out documents.</returns>
        public static async Task<List<CheckedOutDocumentItem>> GetDocumentsCheckedOutByUserAsync(string dbObjectName, string computerId)
        {
            return await GetDocumentsCheckedOutByUser(dbObjectName, computerId);
        }


        /// <summary>
        /// Sets the stored MD5 of the file of each checked out document.
        /// </summary>
        /// <param name="checkedOutDocuments">The checked out documents.</param>
        private static async Task GetDocumentsCheckedOutByUser_SetupMd5(List<CheckedOutDocumentItem> checkedOutDocuments)
        {
            // An empty list skips the query entirely, which would otherwise run with no filter
            // conditions.
            if (!checkedOutDocuments.Any())
            {
                return;
            }

            var filter = new cFilter();

            var comparisons = checkedOutDocuments
                .Where(item =>
                {
                    // Only a null file GUID is excluded here; an empty string still yields a
                    // comparison.
                    bool hasFileGuid = item.FileGuid != null;

                    if (!hasFileGuid)
                    {
                        Log.Error(_outerTypeReference, $"Checked out document has no file: {item}", null);
                    }

                    return hasFileGuid;
                })
                .Select(item => new cFilterComparison(eFieldConjunction.OR, NameDatabaseField.GUID, eFieldComparison.Equal, item.FileGuid));

            Velrinex.Client.Common.Utils.Helpers.CollectionHelpers.ForEach(comparisons, filter.Comparisons.Add);

            var fieldNames = new cFieldNames
            {
                  NameDatabaseField.MD5
                , NameDatabaseField.GUID
            };

            var files = new ServerConnectorDataTable(Connector, NameDatabaseField.FILES_TABLE, fieldNames);

            await files.Open(filter);

            foreach (IDataRow row in files.Rows)
            {
                string fileGuid = row[NameDatabaseField.GUID].ToString();

                // The match ignores case; if two documents share a file GUID only the first one
                // gets the checksum.
                CheckedOutDocumentItem resultItem = checkedOutDocuments.FirstOrDefault(item => string.Equals(item.FileGuid, fileGuid, StringComparison.OrdinalIgnoreCase));

                resultItem.OriginalMd5 = row[NameDatabaseField.MD5].ToString();
            }
        }

        #endregion // CheckIn/CheckOut

        #region Helper methods

        /// <summary>
        /// Creates a file path for a temporary file.
        /// </summary>
        /// <returns>The path to the temporary file.</returns>
        public static string CreateTempFilePath()
        {
            // Random.Next(100000) gives 0 to 99999, so names like "Velrinex_4821.tmp" can repeat
            // between calls.
            string filename = "Velrinex_" + new Random().Next(100000) + ".tmp";
            
            return Path.Combine(Path.GetTempPath(), filename);
        }


        /// <summary>
        /// Fetches the row of the document with the specified GUID.
        /// </summary>
        /// <param name="dbObjectName">Name of the database object.</param>
        /// <param name="guid">The GUID of the document.</param>
        /// <param name="fieldNames">The fields to fetch; all fields if not specified.</param>
        /// <returns>The data table and an error message, which is empty if the document was found.</returns>
        private static async Task<Tuple<ServerConnectorDataTable, string>> FetchDocumentRowsAsync(string dbObjectName, string guid, cFieldNames fieldNames = null)
        {
            string errorMsg = string.Empty;

            var dbObjects = new ServerConnectorDataTable(Connector, dbObjectName, fieldNames);
            var filter = new cFilter();

            filter.Comparisons.Add(new cFilterComparison(NameDatabaseField.GUID, eFieldComparison.Equal, guid));

            await dbObjects.Open(filter);

            // A missing document is reported through the message, not an exception; callers must
            // check it before reading fields.
            if (dbObjects.RowCount <= 0)
            {
                errorMsg = Properties.Resources.DocumentNotFound;
            }

            return new Tuple<ServerConnectorDataTable, string>(dbObjects, errorMsg);
        }


        /// <summary>
        /// Computes the MD5 of the file, formatted as a GUID.
        /// </summary>
        /// <param name="fileName">The file path.</param>
        /// <returns>The formatted MD5 hash.</returns>
        public static string CalcFormattedFileMD5(string fileName)
        {
            // The 32 hex chars of an MD5 digest parse as the "N" GUID format, so the result is
            // hyphenated and upper-cased, e.g. "d41d8cd9..." becomes "D41D8CD9-8F00-...". Stored
            // checksums are compared against this form ignoring case.
            Guid guid = new Guid(CalcFileMD5(fileName));
            
            return guid.ToString().ToUpperInvariant();
        }


        /// <summary>
        /// Computes the md5 hash of the specified file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>MD5 hash of the specified file.</returns>
        private static string CalcFileMD5(string filePath)
        {
            MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            Stream inputStream = System.IO.File.OpenRead(filePath);
            string hexHash;

            try
            {
                // ComputeHash reads the stream to its end; a 16-byte MD5 digest becomes 32
                // lowercase hex characters below.
                byte[] digest = md5CryptoServiceProvider.ComputeHash(inputStream);
                StringBuilder stringBuilder = new StringBuilder(2 + digest.Length * 2);
                
                for (int i = 0; i < digest.Length; i++)
                {
                    byte b = digest[i];
                    stringBuilder.Append(b.ToString("x2"));
                }

                hexHash = stringBuilder.ToString().ToLowerInvariant();
            }
            finally
            {
                if (inputStream != null)
                {
                    inputStream.Dispose();
                }
            }

            return hexHash;
        }


        /// <summary>
        /// Deletes the file at the 'filePath' argument path, logging any failure.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        private static void TryRemoveFile(string filePath, string dbObjectName, string guid, string comment, [CallerMemberName] string callerMemberName = null)
        {
            try
            {
                // An empty path is turned into an exception so that it is logged the same way as a
                // failed delete.
                if (String.IsNullOrWhiteSpace(filePath))
                {
                    throw new FileNotFoundException("File path argument not set.");
                }
                
                FileHandler.Remove(filePath);
            }
            catch (Exception ex)
            {
                Log.Error(_outerTypeReference, "Removing the file failed.", Velrinex.Client.Common.Utils.Helpers.GeneralHelpers.WithData(ex, new {filePath, dbObjectName, guid, comment, callerMemberName}));
            }
        }

        #endregion // Helper methods - end

        #endregion // Members
    }
}
