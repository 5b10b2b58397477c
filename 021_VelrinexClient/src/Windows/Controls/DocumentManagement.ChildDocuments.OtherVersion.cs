/*
 * Adds child-document rows linked to a record, checks whether a record already has a document of a
 * given name, and opens an object for a file. Inserts go through the server connector and are
 * awaited by the desktop with success and failure messages. Opening either auto-saves a new row
 * holding the file's name and path, or shows the object in a tab and writes those values into its
 * detail view.
 */
using Common.Logging;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;




namespace Velrinex.Client.Windows.Controls
{
    public abstract partial class DocumentManagement
    {
        /// <summary>
        /// Appended to an object or table name to form the column that holds the bare file name;
        /// the next constant forms the full-path column the same way.
        /// </summary>
        private const string FileNameColumnSuffix = "<FileNameColumnSuffix>";
        private const string FilePathColumnSuffix = "<FilePathColumnSuffix>";

        public static async Task SaveChildDocumentAsync(VelrinexDesktop saw, IServerConnector connector, cChildDatabaseObject childDatabaseObject, string recordGuid, string fileName, bool compressed)
        {
            // The child object supplies the column values for the row tied to recordGuid, and they
            // are inserted into its own table.
            var data = childDatabaseObject.GetAsDictionary(recordGuid);
            var resultAsync = connector.InsertDataAsync(childDatabaseObject.TableName, data);
            await saw.AwaitWithMessageAsync(resultAsync, "Document werd erfolgreich hinzugefügt.", "Document kann nicht hinzugefügt werden");
        }
        public static async Task<bool> CheckChildDocumentAsync(IServerConnector connector, string tableName, string recordGuid, string fileName)
        {
            ServerConnectorDataTable serverConnectorDataTable = new ServerConnectorDataTable(connector, tableName);
            // Single quotes in recordGuid are doubled so the value stays one SQL literal, e.g.
            // ab'c becomes 'ab''c'; a null recordGuid yields DocumentId = ''.
            await serverConnectorDataTable.LoadDataAsync("DocumentId = '" + recordGuid?.Replace("'", "''") + "'" + " AND " + cDbExtension.GetQueryStatement("fName", fileName) + "");
            // True when at least one row matches both the record id and the file name.
            return serverConnectorDataTable.RowCount > 0 ? true : false;
        }
        public static async Task SaveChildImageAsync(VelrinexDesktop saw, IServerConnector connector, cChildDatabaseObject childDatabaseObject, string recordGuid, string fileName)
        {
            // Works the same way as SaveChildDocumentAsync: insert the child object's values for
            // recordGuid and await with the same messages.
            var data = childDatabaseObject.GetAsDictionary(recordGuid);
            var resultAsync = connector.InsertDataAsync(childDatabaseObject.TableName, data);
            await saw.AwaitWithMessageAsync(resultAsync, "Document werd erfolgreich hinzugefügt.", "Document kann nicht hinzugefügt werden");
        }
        public static async Task OpenChildDocumentAsync(IServerConnector connector, string objectName, bool autoSaveOption, bool openNewTab, VelrinexDesktop saw, string boxGuid, string fileName)
        {
            string fileCompressedName = string.Empty;
            string objectAuthor = string.Empty;
            string objectModule = string.Empty;
            string objectType = string.Empty;
            // Only fileCompressedName from these out values is used, when building the object
            // descriptor below.
            connector.GetObjectInformation(objectName, ref fileCompressedName, ref objectAuthor, ref objectModule, ref objectType);
            VelrinexObject myObjInfo = new VelrinexObject(objectName, objectName, fileCompressedName, true, string.Empty);
            if (autoSaveOption == true)
            {
                ServerConnectorDataTable dataTable = new ServerConnectorDataTable(connector, myObjInfo.TableName, myObjInfo.RecordPrimaryKeyColumn);
                // AutoSave is set before AddNew so the new row is handled in auto-save mode
                // from the moment it is added.
                dataTable.AutoSave = true;
                await dataTable.AddNew();
                // Stores only the file name, e.g. C:\docs\a.pdf gives a.pdf, while the next line
                // stores the full path.
                await dataTable.SetFieldValue(dataTable.ObjectName + FileNameColumnSuffix, Path.GetFileName(fileName));
                await dataTable.SetFieldValue(dataTable.ObjectName + FilePathColumnSuffix, fileName);
                // Update persists the new row after both file fields are set.
                await dataTable.Update();
            }
            else
            {
                object view;
                if (openNewTab == true)
                {
                    // The new tab is titled with the bare file name.
                    var myTab = await saw.CreateDesktopAsync(Path.GetFileName(fileName), null);
                    view = await myTab.ShowVelrinexObjectAsync(myObjInfo);
                }
                else
                {
                    view = await saw.ShowVelrinexObjectAsync(myObjInfo);
                }
                // Views of any other type are shown without the file fields being set.
                if (view is VelrinexDetailViewEx)
                {
                    VelrinexDetailViewEx myDetailView = view as VelrinexDetailViewEx;
                    // Here the column names are built from the view's data table name, not from
                    // ObjectName as in the auto-save branch.
                    await myDetailView.SetFieldValueAsync(myDetailView.DataTable.TableName + FileNameColumnSuffix, Path.GetFileName(fileName), null);
                    await myDetailView.SetFieldValueAsync(myDetailView.DataTable.TableName + FilePathColumnSuffix, fileName, null);
                    myDetailView.Refresh();
                    // RecordGuid is assigned after the fields are set and the view refreshed.
                    myDetailView.RecordGuid = boxGuid;
                }
            }
        }



    }
}
