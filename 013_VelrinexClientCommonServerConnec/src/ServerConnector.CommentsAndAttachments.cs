/*
 * Creates comment and attachment-link records on the server: each method opens a data table, adds
 * a row, fills it with the caller's values plus the active user's GUID and the current local time,
 * then saves it. Each returns the new row's ObjectGuid, read only after Update completes.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Types;
using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        public async Task<string> AddNewComment(string forObjectName, string recordGuid, string comment)
        {
            IActiveUserInfo activeUserInfo = null;
            ServerConnectorDataTable table = null;

            try
            {
                IServerConnector conn = this;

                activeUserInfo = conn.GetActiveUserData();

                // The table name is the object name with a fixed prefix, so forObjectName
                // "Invoice" gives "FileComments:Invoice".
                table = new ServerConnectorDataTable(conn, "FileComments:" + forObjectName);
                await table.AddNew();
                table.Fields["RecordGuid"].Value = recordGuid;
                // ObjectNo receives the active user's GUID; a null user info would throw here,
                // before anything is saved.
                table.Fields["ObjectNo"].Value = activeUserInfo.GUID;
                table.Fields["Remarks"].Value = comment;
                table.Fields["DateModified"].Value = DateTime.Now;

                await table.Update();
                // ObjectGuid is read after the awaited Update, so it reflects the row as saved.
                return table.Fields["ObjectGuid"].ValueString;
            }
            finally
            {
                // Nothing is caught here, so any exception from AddNew or Update reaches the
                // caller.
                activeUserInfo = null;
                table = null;
            }
        }
        public async Task<string> AddNewAttachment(string parentObjectName, string recordGuid, string linkObjectGuid, string linkRecordGuid)
        {
            IActiveUserInfo activeUserInfo = null;
            ServerConnectorDataTable table = null;
            try
            {
                IServerConnector conn = this;

                activeUserInfo = conn.GetActiveUserData();

                // The link table's name comes from GetRecordLinkTableName rather than a fixed
                // prefix.
                table = new ServerConnectorDataTable(conn, GetRecordLinkTableName(parentObjectName));
                await table.AddNew();
                // ParentObjectGuid is set only when the Live feature is supported; otherwise the
                // field keeps whatever AddNew gave it.
                if (conn.IsFeatureSupported(Features.Live))
                {
                    string parentObjectGUID = conn.GetDatabaseObjectGUID(parentObjectName);
                    table.Fields["ParentObjectGuid"].Value = parentObjectGUID;
                }
                table.Fields["RecordGuid"].Value = recordGuid;
                table.Fields["RLinkObjectGuid"].Value = linkObjectGuid;
                table.Fields["RLinkRecordGuid"].Value = linkRecordGuid;
                table.Fields["ObjectNo"].Value = activeUserInfo.GUID;
                table.Fields["DateModified"].Value = DateTime.Now;
                await table.Update();
                return table.Fields["ObjectGuid"].ValueString;
            }
            finally
            {
                activeUserInfo = null;
                table = null;
            }
        }
    }
}
