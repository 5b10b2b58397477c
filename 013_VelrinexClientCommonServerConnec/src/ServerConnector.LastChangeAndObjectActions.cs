/*
 * Reads server-side values for the connector: a global setting from the client resource table, the
 * last-change marker of a database object through a JSON method call, and an object's actions or
 * child objects from the field list kept by the connector. The setting lookup opens a data table
 * with a filter on the key and the client GUID. The last-change call yields an empty string when
 * offline, on an empty response or on an error reply. Actions and children trigger
 * SetDatabaseObjectFieldsAndChilds when the list has no entry, then look again.
 */
namespace Velrinex.Client.Common.ServerConnector
{
	// Annotations
	using Velrinex.Client.Common.PluginAttribute;
	using System.Runtime.CompilerServices;
	// Conversion
	using Convert = System.Convert;
	// Exceptions
	using System;
	// IO
	using IO = System.IO;
	// Math
	using System.Numerics;
	// Sys
	using System.Threading.Tasks;

	// ### Utils
	using Velrinex.Client.Common.Utils;
	using Velrinex.Client.Common.Logging;
	using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.Json;
    using Velrinex.Client.Common.ServerConnector.Entities;

    using Velrinex.Types;		
    using Velrinex.Client.Common.Localization;
    using Velrinex.Client.Common.IO;
    using Velrinex.Database;
    using Velrinex.Client.Common.DataLayer.ServerClasses;

	public partial class ServerConnector : IServerConnector
	{
        public async Task<string> GetGlobalSettingInternal(String key)
        {
            IServerConnector SC = this;

            ServerConnectorDataTable Dt = null;

            string l_GUID = null;

            string l_ClientGuid = SC.GetActiveClientData().GUID;

            cFilter filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("Key", eFieldComparison.Equal, key));

            // Nested group so the filter reads Key = key AND (ClientGuid = active client OR
            // ClientGuid empty), letting a setting stored without a client match every client.
            cFilter filterComp = new cFilter();

            filterComp.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "ClientGuid", eFieldComparison.Equal, l_ClientGuid));
            filterComp.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, "ClientGuid", eFieldComparison.IsEmpty, null));

            filter.Comparisons.Add(new cFilterComparison(filterComp));

            // ***
            Dt = new ServerConnectorDataTable(SC, "T_CLIENT_RESOURCE");
            await Dt.Open(filter);

            if (Dt.RowCount > 0)
            {
                // Only the row current after Open is read, so if both a client-specific and an
                // empty-client row match, row order decides which value comes back.
                l_GUID = Dt.Fields.Item("ValueString").Value.ToString();
            }
            else
            {
                l_GUID = null;
            }

            return l_GUID;
        }

        public async Task<object> GetLastChangeDatabaseObject(String databaseObjectName)
        {
            if (IsOffline)
            {
                // Offline gives the same empty string as a failed call, so callers cannot tell the
                // two apart from the result.
                return string.Empty;
            }

            string l_Result = string.Empty;

            JsonMethod l_Method = new Velrinex.Client.Common.Json.Json().GetMethodGetLastChangeDatabaseObject(ActiveJSONVersion, databaseObjectName);

            string l_Response = await DoMethod(SessionGUID, l_Method.Name, l_Method.Data, null);

            if (l_Response.Length > 0)
            {
                JsonElement l_Element = new JsonElement(l_Response);

                if (l_Element.Elements.Exists("Error"))
                {
                    // After DoError handles the reply, control falls through and the empty string
                    // is returned.
                    DoError(ref l_Response, l_Method.ToString());
                }
                else
                {
                    // The raw element value is returned as object, not converted to a date or
                    // string.
                    return l_Element.Elements.Item("LastChange").Value;
                }
            }

            return l_Result;
        }

        public virtual async Task<object> GetLastChangeDatabaseObjectAsync(String databaseObjectName)
        {
            object l_Result = null;

            var l_newJson = await GetLastChangeDatabaseObject(databaseObjectName);
            l_Result = l_newJson;

            return l_Result;
        }

        public async Task<cActions> GetObjectActions(string databaseObjectName)
        {
            CObjectFields l_Item = GetObjectFieldsAndChildsInList(databaseObjectName);

            if (l_Item == null)
            {
                // On a miss the fields and children are loaded first so the second lookup can find
                // them.
                await SetDatabaseObjectFieldsAndChilds(databaseObjectName);
                l_Item = GetObjectFieldsAndChildsInList(databaseObjectName);
            }

            cActions result = l_Item.Actions;

            return result;
        }

        public async Task<cChildDatabaseObjects> GetObjectChildDatabaseObjects(string databaseObjectName)
        {
            CObjectFields l_Item = GetObjectFieldsAndChildsInList(databaseObjectName);

            if (l_Item != null)
            {
                return l_Item.ChildDatabaseObjects;
            }

            await SetDatabaseObjectFieldsAndChilds(databaseObjectName);
            l_Item = GetObjectFieldsAndChildsInList(databaseObjectName);

            // Null when the entry is still missing after loading.
            cChildDatabaseObjects l_Result = l_Item == null ? null : l_Item.ChildDatabaseObjects;

            return l_Result;
        }		
	}
}
