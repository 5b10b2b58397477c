/*
 * Rebuilds the attachment tile panel for the selected table. Tiles come from two sources in turn:
 * link rows fetched from the server, then the attachmentObjects held in this control. For each
 * link row or object, the code opens the matching record filtered on IdRow and reads its file
 * details. It then adds an Attachment tile to wpAttachments. Finally, the panel's margin is set
 * from how many tiles ended up in it.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        private async Task GroupSelectedEvent(bool forceHide)
        {
            // Clearing first means every call rebuilds the tiles from scratch instead of
            // appending, and a forceHide call leaves the panel empty.
            this.wpAttachments.Children.Clear();

            if (!forceHide)
            {
                // A null result skips only the link-row source; attachmentObjects are still
                // processed below.
                IServerConnectorDataTable attachmentTable = await this.Application.GetOrCreateDataTableAsync(
                    this.SelectedTable.Database.GetTable("IdRow").Name, this.SelectedTable.Name);

                if (attachmentTable != null)
                {
                    foreach (Common.DataLayer.IDataRow dr in attachmentTable.DataTable.Rows)
                    {
                        // TableId picks the table the record lives in, and RowId picks the record
                        // within it.
                        string tableName = this.Application.GetTableNameById(dr["TableId"].ToString());

                        cFilter filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "IdRow", eFieldComparison.Equal,
                            dr["RowId"].ToString()));

                        ServerConnectorDataTable recordTable = new ServerConnectorDataTable(Application, tableName, new cFieldOrder(Application, tableName));
                        // Each open is awaited before the next starts, so tiles appear in the same
                        // order as the rows.
                        await recordTable.Open(filter, null);

                        // A link whose record returns no rows gets no tile, and the loop moves on.
                        if (recordTable.Table.Rows.Count <= 0)
                        {
                            continue;
                        }

                        string file = string.Empty;
                        string relativePath = string.Empty;
                        string contentType = string.Empty;
                        string checksum = string.Empty;

                        // Only the first matching row supplies the file details; any value it does
                        // not set stays an empty string.
                        GetAttachmentFileInfo(recordTable, recordTable.Table.Rows[0], ref file, ref relativePath, ref contentType, ref checksum);

                        Attachment at = new Attachment(this, this.Application.GetApplicationForTable(tableName), tableName,
                            dr["RowId"].ToString(), file, relativePath, contentType, checksum, true);
                        this.wpAttachments.Children.Add(at);
                    }
                }

                // These tiles follow the table-linked ones and use the object's own
                // DatabaseObjectName and RecordGUID in place of a link row.
                if (this.attachmentObjects.Count > 0)
                {
                    foreach (AttachmentObject attachmentObject in this.attachmentObjects)
                    {
                        cFilter filter = new cFilter();
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "IdRow", eFieldComparison.Equal,
                            attachmentObject.RecordGUID));

                        ServerConnectorDataTable recordTable = new ServerConnectorDataTable(Application, attachmentObject.DatabaseObjectName,
                            new cFieldOrder(Application, attachmentObject.DatabaseObjectName));
                        await recordTable.Open(filter, null);

                        if (recordTable.Table.Rows.Count <= 0)
                        {
                            continue;
                        }

                        string file = string.Empty;
                        string relativePath = string.Empty;
                        string contentType = string.Empty;
                        string checksum = string.Empty;

                        GetAttachmentFileInfo(recordTable, recordTable.Table.Rows[0], ref file, ref relativePath, ref contentType, ref checksum);

                        Attachment at = new Attachment(this, this.Application.GetApplicationForTable(attachmentObject.DatabaseObjectName),
                            attachmentObject.DatabaseObjectName, attachmentObject.RecordGUID, file, relativePath, contentType, checksum, true);
                        this.wpAttachments.Children.Add(at);
                    }
                }
            }

            // For example, two tiles give a margin of 3 on every side, while no tiles give 0 so
            // the empty panel adds no spacing.
            this.wpAttachments.Margin = (this.wpAttachments.Children.Count > 0) ? new Thickness(3) : new Thickness(0);
        }
    }
}
