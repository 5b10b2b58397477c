using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Indexing;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    ///     The main serverconnector for a Velrinex server >= 5.1
    /// </summary>
    public partial class ServerConnector : IServerConnector, IDisposable
    {

        /// <summary>
        ///     Executes an action on a record of a registered data-object on server
        /// </summary>
        /// <param name="action">Name of the action.</param>
        /// <param name="name">Name of data-object.</param>
        /// <param name="recordGuid">The GUID of the record.</param>
        /// <exception cref="Exception"></exception>
        public async Task<object> DatabaseObjectDoAction(string name, string action, string recordGuid)
        {
            // The log entry is tagged with this method name so action calls can be traced.
            Log.Debug(this, "Action " + action + " on " + name + ", record " + recordGuid, null, "DoAction");

            object result = null;

            Json.Json json = new Json.Json();

            JsonMethod methodObject = json.GetMethodDatabaseObjectDoAction(ActiveJSONVersion, name, action, recordGuid);

            // Actions use TimeoutAction, so long-running server actions are allowed more time than
            // other calls.
            string data = await DoMethod(SessionGUID, methodObject.Name, methodObject.Data, TimeoutAction);

            // An empty reply is not an error: the method then returns null.
            if (data.Length > 0)
            {
                JsonElement jsonElement = new JsonElement(data);

                if (jsonElement.Elements.Exists("Error"))
                {
                    throw new Exception(jsonElement.Elements.Item("Error").Value.ToString());
                }

                // A null object name means the action produced no record to show, and the method
                // returns null without raising.
                string objectName = GetObjectNameForAction(action, jsonElement);

                if (objectName != null)
                {
                    ServerConnectorDataTable resultDataTable = new ServerConnectorDataTable(this)
                        {ObjectName = objectName};

                    // At this point resultDataTable.Fields has not been assigned yet, so the
                    // values passed here are those of a freshly constructed table.
                    jsonElement.CreateDataTable(SessionGUID, resultDataTable.ObjectName, resultDataTable.Fields, resultDataTable.Fields == null);

                    resultDataTable.Table = jsonElement.Table;

                    resultDataTable.Fields = jsonElement.Fields;

                    await resultDataTable.SetChildObject(jsonElement);

                    resultDataTable.Actions = jsonElement.Actions;

                    resultDataTable.WorkflowStateMethods = jsonElement.WorkflowStateMethods;

                    // Only the first row is copied into the field values; a reply with no rows
                    // leaves the fields without values.
                    if (jsonElement.Table.Rows.Count > 0)
                    {
                        foreach (var field in resultDataTable.Fields)
                        {
                            // Each field key must match a column name of the table, otherwise the
                            // row lookup fails.
                            field.Value.Value = resultDataTable.Table.Rows[0][field.Key];
                        }
                    }

                    result = resultDataTable;
                }
            }

            return result;
        }

        /// <summary>
        ///     returns a new DataTable with form-structure of a registered data-object on server
        /// </summary>
        /// <param name="name">Name of the data-object</param>
        /// <returns>IServerConnectorDataTable</returns>
        public async Task<IServerConnectorDataTable> GetNew(string name)
        {
            // Guid.Empty as the source record asks the server for a blank form rather than a copy
            // of an existing record.
            return await GetNew(name, Guid.Empty.ToString());
        }

        /// <summary>
        ///     Returns a single-row record of a rigestered data-object identified by name and guid.
        /// </summary>
        /// <param name="databaseObjectName">Name of the registered dataobject.</param>
        /// <param name="guid">The GUID-string of the record.</param>
        /// <param name="fieldsNew">Changed/new data to sent to server for copying record.</param>
        /// <exception cref="Exception"></exception>
        public async Task<IServerConnectorDataTable> CopyRecord(string databaseObjectName, string guid, cFields fieldsNew)
        {
            ServerConnectorDataTable dataTableFormStructure = null;

            Json.Json json = new Json.Json();

            // fieldsNew may be null; the two-argument overload passes null to request a plain copy
            // or blank form.
            JsonMethod methodObject = json.GetMethodCopyRecord(ActiveJSONVersion, databaseObjectName, guid, fieldsNew);

            string data = await DoMethod(SessionGUID, methodObject.Name, methodObject.Data);

            // An empty reply leaves the result null, so callers must handle a null table.
            if (data.Length > 0)
            {
                JsonElement jsonElement = new JsonElement(data);

                if (jsonElement.Elements.Exists("Error"))
                {
                    throw new Exception(jsonElement.Elements.Item("Error").Value.ToString());
                }

                // Unlike the action methods, the object name here is the requested name, not one
                // read from the reply.
                dataTableFormStructure =
                    new ServerConnectorDataTable(this) {ObjectName = databaseObjectName};

                // The table is created before Fields is assigned, so the values passed here are
                // those of a freshly constructed table.
                jsonElement.CreateDataTable(SessionGUID, dataTableFormStructure.ObjectName, dataTableFormStructure.Fields, dataTableFormStructure.Fields == null);

                // SetChildObject runs twice here, once before and once after Table and Fields are
                // assigned.
                await dataTableFormStructure.SetChildObject(jsonElement);

                dataTableFormStructure.Table = jsonElement.Table;
                dataTableFormStructure.Fields = jsonElement.Fields;

                await dataTableFormStructure.SetChildObject(jsonElement);

                dataTableFormStructure.Actions = jsonElement.Actions;

                dataTableFormStructure.WorkflowStateMethods = jsonElement.WorkflowStateMethods;

                // Field values are seeded from the first row so that a copied record starts with
                // the source record's data.
                if (jsonElement.Table.Rows.Count > 0)
                {
                    foreach (var field in dataTableFormStructure.Fields)
                    {
                        field.Value.Value = dataTableFormStructure.Table.Rows[0][field.Key];
                    }
                }
            }

            return dataTableFormStructure;
        }

        /// <summary>
        ///     Returns a single-row record of a rigestered data-object identified by name and guid.
        /// </summary>
        /// <param name="name">Name of the registered dataobject.</param>
        /// <param name="guid">The GUID-string of the record.</param>
        public async Task<IServerConnectorDataTable> GetNew(string name, string guid)
        {
            return await CopyRecord(name, guid, null);
        }
    }
}
