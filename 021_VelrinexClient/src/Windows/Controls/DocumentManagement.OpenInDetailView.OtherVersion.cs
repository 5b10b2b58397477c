/*
 * Loads attachment data for a parent record, or opens a detail view of the attachment's database
 * object and narrows it to that attachment. The detail view opens in the given desktop or in a new
 * tab titled with the file name. It is then filtered by the parent value, then by the file name
 * without its directory, then by the full file name, before it is focused and its state refreshed.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

#nullable enable
namespace Velrinex.Client.Windows.Controls {
    public abstract partial class DocumentManagement {

        public static async Task GetAttachmentDataAsync(
                VelrinexDesktop Desktop,
                IServerConnector connector,
                string parentGuid,
                string parentFieldName,
                string fileName,
                string databaseObjectName,
                bool compressed,
                bool isEmbedded) {
            // Both trailing flags are passed as false; their effect lies in LoadAttachmentAsync.
            await LoadAttachmentAsync(Desktop, connector, parentGuid, parentFieldName, fileName, databaseObjectName, compressed, isEmbedded, false, false);
        }

        public static async Task OpenDocumentInDetailViewAsync(
                VelrinexDesktop Desktop,
                IServerConnector connector,
                string parentGuid,
                string parentFieldName,
                string fileName,
                string databaseObjectName,
                bool isEmbedded,
                bool openNewTab = false) {
            string description = string.Empty, name = string.Empty, relationalField = string.Empty, relationalValue = string.Empty;
            // The server fills these values by reference, but only the description is used below.
            connector.GetDatabaseObject(databaseObjectName, ref description, ref name, ref relationalField, ref relationalValue);
            // The object name serves as both of the first two arguments.
            VelrinexObject databaseObject = new VelrinexObject(databaseObjectName, databaseObjectName, description, true, string.Empty);
            object? target;
            if (openNewTab) {
                VelrinexDesktop tabDesktop = await Desktop.OpenNewDesktopTabAsync(Path.GetFileName(fileName), null);
                target = tabDesktop.OpenDetailViewOfObject(databaseObject, isEmbedded);
            } else {
                target = Desktop.OpenDetailViewOfObject(databaseObject, isEmbedded);
            }
            // Stops quietly when no view opened or the view is of another type.
            if (!(target is VelrinexDetailViewEx detailView)) return;
            // The parent filter is skipped only when the field name equals the looked-up name and
            // the parent GUID is empty.
            if (parentFieldName != SingletonHolder635.anLZAN2gR(17076, SingletonHolder635.SharedInstance1) || parentGuid.Length > 0) {
                await detailView.FilterByValueAsync(detailView.ViewTable.Columns[parentFieldName], parentGuid, null);
            }
            await detailView.FilterByValueAsync(detailView.ViewTable.Columns[SingletonHolder635.anLZAN2gR(6404, SingletonHolder635.SharedInstance1)], Path.GetFileName(fileName), null);
            await detailView.FilterByValueAsync(detailView.ViewTable.Columns[SingletonHolder635.anLZAN2gR(155636, SingletonHolder635.SharedInstance1)], fileName, null);
            // Focus is given only to editable views, but DefineState runs either way.
            if (detailView.CanEdit) {
                Desktop.FocusDetailView(detailView);
            }
            detailView.DefineState();
        }




    }
}
