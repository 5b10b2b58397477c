/*
 * Sends workflow-state changes and deletions to the server under the current session. Some
 * operations are named JSON methods run through DoMethod; the others open a filtered
 * ServerConnectorDataTable on a link table and delete the matching record. A server "Error" reply
 * throws, while a failed design-setting removal is only logged.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Concurrent;

using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.IO;
using Velrinex.Types;
using Velrinex.Database;
using Velrinex.Client.Common.Indexing;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        public async Task<object> DatabaseObjectSetWorkflowState(string name, string workflowState, string recordGuid, double percentValue, string reason, bool isDigitallySigned)
        {
            object result = null;
            var method = new Json.Json().GetMethodDatabaseObjectSetWorkflowState(ActiveJSONVersion, name, workflowState, recordGuid, percentValue, reason, isDigitallySigned);
            // Uses the workflow-specific timeout rather than DoMethod's default; an empty response
            // counts as success and is not parsed.
            var r = await DoMethod(SessionGUID, method.Name, method.Data, TimeoutWorkflowStates);
            if (r.Length > 0)
            {
                var json = new JsonElement(r);
                // A reply with an Error element becomes an exception carrying that element's text,
                // so callers see server-side rejections.
                if (json.Elements.Exists("Error"))
                    throw new Exception(json.Elements["Error"].Value.ToString());
            }
            return result;
        }
        public async Task DeleteAttachment(string parentObjectName, string linkRecordGuid)
        {
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(Fields.linkRecordGuid, eFieldComparison.Equal, linkRecordGuid));
            var tblLink = new ServerConnectorDataTable(this, GetRecordLinkTableName(parentObjectName));
            await tblLink.Open(filter, null);
            // Delete runs at most once, with the GUID from the table's field values, so only one
            // link record is removed even if several match.
            if (tblLink.Table.Rows.Count > 0)
                await tblLink.Delete(tblLink.Fields[Fields.GUID].ValueString);
        }
        public async Task DeleteDatabaseObjectDesign(string guid)
        {
            var method = new Json.Json().GetMethodDeleteDatabaseObjectDesign(ActiveJSONVersion, guid);
            // No timeout is passed, so DoMethod's default applies, and the response is ignored.
            await DoMethod(SessionGUID, method.Name, method.Data);
        }
        public async Task DeleteDatabaseObjectDesignSetting(string objectName, string typeName)
        {
            try
            {
                var user = GetActiveUserData();
                var tblLink = new ServerConnectorDataTable(this, ObjectNames.types.Link, new cFieldNames() { Fields.GUID });
                var filter = new cFilter();
                // Together the four conditions match only the active user's own "dbo" link of this
                // type under the named object.
                filter.Comparisons.Add(new cFilterComparison(Fields.parentGUID, eFieldComparison.Equal, GetDatabaseObjectGUID(objectName)));
                filter.Comparisons.Add(new cFilterComparison(Fields.type, eFieldComparison.Equal, typeName));
                filter.Comparisons.Add(new cFilterComparison(Fields.createUser, eFieldComparison.Equal, user.GUID));
                filter.Comparisons.Add(new cFilterComparison(Fields.linkRelation, eFieldComparison.Equal, "dbo"));
                await tblLink.Open(filter, null);
                if (tblLink.RowCount > 0)
                    await tblLink.Delete(tblLink.Fields[Fields.GUID].ValueString);
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so callers cannot tell whether the link was
                // removed.
                Log.Error(this, ex, "Removing the user link failed");
            }
        }
    }
}
