/*
 * Wraps the connector's server calls for fetching actions, saving a record edit and checking
 * whether a field exists, plus a pass-through that hands server methods to MethodExecutor. Each
 * server call builds a JsonMethod for ActiveJSONVersion and sends its name and data through
 * DoMethod with SessionGUID. GetActions parses the reply into a cActions collection.
 * EditUpdateRecord raises DoAfterDatabaseObjectChanged once the server call has returned.
 * ExistsFieldInDatabaseObject reads field lists through GetObjectFieldsWithoutCopy and can recurse
 * into linked objects.
 */
using Exceptions=Velrinex.Client.Common.ServerConnector.Exceptions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Sockets;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Types;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
    	public async Task<Velrinex.Database.cActions> GetActions()
            {
                cActions a = null;
                // The collection is created before the call, so an empty or unusable reply still
                // returns a non-null, empty collection.
                a = new cActions();
                JsonMethod jmG = new Velrinex.Client.Common.Json.Json().GetMethodGetActions(ActiveJSONVersion);
                string jmD = await DoMethod(SessionGUID, jmG.Name, jmG.Data);
                JsonElement jeR;
                // An empty reply is not parsed at all.
                if (string.IsNullOrEmpty(jmD) == false)
                {
    				jeR=new JsonElement(jmD);
                    // A reply carrying the done element is passed to DoError together with the
                    // request text, and no actions are read from it.
                    if (jeR.Elements.Exists(JSONObject.RESULTDONEELEMENTNAME))
                    {
                        ServerConnector.DoError(ref jmD, jmG.ToString());
                    }
                    else if (jeR.Elements.Exists(JSONObject.RESULTDATAELEMENTNAME) && jeR.Elements.Item(JSONObject.RESULTDATAELEMENTNAME).Value == null)
                    {
                        foreach (IJsonElement actionElement in jeR.Elements.Item(JSONObject.RESULTDATAELEMENTNAME).Elements)
                        {
                            // Each child holds its action as raw text, and ReadToken parses that
                            // text so the named sub-elements below can be looked up.
                            actionElement.ReadToken(actionElement.Value.ToString());
                            // Entries are keyed by the name element, and each cAction gets the
                            // text, name and main elements in that order plus two fixed flags.
                            a.Add(actionElement.Elements.Item(JSONObject.RESULTDATAELEMENTACTIONSNAMENAME).Value.ToString(), new cAction(actionElement.Elements.Item(JSONObject.RESULTDATAELEMENTACTIONSTEXTNAME).Value.ToString(), actionElement.Elements.Item(JSONObject.RESULTDATAELEMENTACTIONSNAMENAME).Value.ToString(), actionElement.Elements.Item(JSONObject.RESULTDATAELEMENTACTIONSMAINNAME).Value.ToString(), true, false));
                        }
                    }
                }
                return a;
            }
    	public async Task ExecuteAsync(params Velrinex.Client.Common.DataLayer.ServerClasses.IServerMethod[] methods)
            {
                await MethodExecutor.ExecuteAsync(methods);
            }
    	public async Task<string> EditUpdateRecord(string objectName, string recordGuid, Velrinex.Database.cFields fields, Dictionary<string, object> attributes, bool fromSynchronization)
            {
                var result = string.Empty;
                ServerConnector sc = this;
                if (!objectName.StartsWith("") && !sc.GetDatabaseObjectAllowEdit(objectName))
                {
                    throw new Exceptions.AuthorizationException(string.Format(ClientResources.Global__txtNoRightsForTable_Text, sc.LoginData.Username, objectName));
                }
                JsonMethod jmG = new Velrinex.Client.Common.Json.Json().GetMethodDataSetEditUpdate(sc.ActiveJSONVersion, objectName, recordGuid, fields, fromSynchronization, attributes);
                // The reply is not inspected, and the change notification follows only after this
                // await completes.
                await this.DoMethod(this.SessionGUID, jmG.Name, jmG.Data);
                sc.DoAfterDatabaseObjectChanged(objectName);
                return result;
            }
    	public async Task<bool> ExistsFieldInDatabaseObject(string databaseObjectName, string fieldName)
            {
                var cflds = await GetObjectFieldsWithoutCopy(databaseObjectName);
                int pos = fieldName.IndexOf("", StringComparison.Ordinal);
                // A position of zero or below means a plain field name, which is checked directly
                // in this object's fields.
                if (pos <= 0)
                {
                    return cflds.Exists(fieldName);
                }
                // Otherwise the text before pos names a link field here; for a split at position
                // 4, characters 0 to 3 pick the link field and characters from 5 onward go to the
                // linked object.
                string linkFieldName = fieldName.Substring(0, pos);
                if (!cflds.Exists(linkFieldName))
                {
                    return false;
                }
                // A link field with an empty LinkDatabaseObject has no target to search.
                if (cflds.Item(linkFieldName).LinkDatabaseObject.Length <= 0)
                {
                    return false;
                }
                // Each recursion consumes one link segment and searches the linked object's
                // fields.
                return await ExistsFieldInDatabaseObject(cflds.Item(linkFieldName).LinkDatabaseObject, fieldName.Substring(pos + 1, fieldName.Length - pos - 1));
            }
        }
}
