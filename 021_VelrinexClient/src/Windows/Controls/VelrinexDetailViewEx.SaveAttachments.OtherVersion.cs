/*
 * Saves the detail view's attachments through the connector, in two steps. First, each queued
 * attachment object is attached to the active record and the queue is cleared. Then any single
 * pending attachment id is linked to this object's table and id, and that link is also saved as a
 * row in the attachments link table.
 */
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async Task SaveAttachmentsAsync()
        {
            // Each attachment is identified by its database object's GUID and its record GUID, and
            // is attached to the record named by ActiveGUID.
            foreach (var attachment in GetAttachmentObjects())
            {
                await Connector.AddNewAttachment(ConnectorDataTable.ObjectName, ActiveGUID, Connector.GetDatabaseObjectGUID(attachment.DatabaseObjectName), attachment.RecordGUID);
            }

            // Clearing after the loop keeps a later save from adding the same attachments again.
            GetAttachmentObjects().Clear();

            // Skipped when no pending id is set; it is reset at the end, so each pending id is
            // handled once.
            if (PendingAttachmentId != string.Empty)
            {
                await Connector.CreateLinkAsync(AttachmentsColumns.AttachmentsTable, PendingAttachmentId, Connector.ResolveTableName(ConnectorDataTable.ObjectName), ObjectId);

                // The row carries the same four values as the link created just above.
                var fields = new cFields();
                fields[AttachmentsColumns.AttachmentsId].Value = PendingAttachmentId;
                fields[AttachmentsColumns.LinkType].Value = AttachmentsColumns.LinkTypeValue;
                fields[AttachmentsColumns.TableName].Value = Connector.ResolveTableName(ConnectorDataTable.ObjectName);
                fields[AttachmentsColumns.TableId].Value = ObjectId;

                await Connector.SaveDataAsync(AttachmentsColumns.LinkTableName, fields);

                PendingAttachmentId = string.Empty;
            }
        }
    }
}
