using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// The records of one database object on the server. Every call goes through the connector's
    /// DoMethod; the reply is a table (fields and rows) that replaces Table and Fields (Fields that
    /// already exist are kept, with the reply's definitions), and the values of its first row are
    /// copied into Fields.
    /// </summary>
    public class ServerConnectorDataTable : IServerConnectorDataTable, IEnumerable<ServerConnectorDataRow>
    {
        private readonly IServerConnector connector;

        public ServerConnectorDataTable(IServerConnector connector)
        {
            this.connector = connector;
        }

        public ServerConnectorDataTable(IServerConnector connector, string objectName)
            : this(connector)
        {
            ObjectName = objectName;
        }

        public ServerConnectorDataTable(IServerConnector connector, string objectName, cFieldNames fieldNames)
            : this(connector, objectName)
        {
            FieldNames = fieldNames;
        }

        public ServerConnectorDataTable(IServerConnector connector, string objectName, string fieldName)
            : this(connector, objectName, new cFieldNames { fieldName })
        {
        }

        public cActions Actions { get; set; }
        public cAggregateFields AggregateFields { get; set; }
        public Dictionary<string, object> Attributes { get; set; }
        public bool CheckAttachments { get; set; }
        public bool CheckComments { get; set; }
        public bool CheckLikes { get; set; }
        public cChildDatabaseObjects ChildDatabaseObjects { get; set; }
        public IServerConnector Connector => connector;
        public bool DeleteDocument { get; set; }
        public DynamicQueryParameters DynamicQueryParameters { get; set; }
        public eDataSetEditMode EditMode { get; set; }
        public bool ExistsAttachments { get; set; }
        public bool ExistsComments { get; set; }
        public bool ExistsLikes { get; set; }
        public int FetchBlockSize { get; set; }
        public cFieldNames FieldNames { get; set; }

        /// <summary>
        /// An open reads every column of the object, whatever FieldNames holds.
        /// </summary>
        public bool LoadAllColumns { get; set; }
        public cFields Fields { get; set; }
        public cFilter Filter { get; set; }
        /// <summary>
        /// Set by a view while it holds the table for its record (before Open or AddNew).
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Load state set by the detail view: -1 while loading, 0 a new record, 1 an opened record.
        /// </summary>
        public int Mode { get; set; }

        public string FilterText { get; set; }

        /// <summary>
        /// Free data that the user of the table keeps with it (a list's item description is
        /// filtered by it).
        /// </summary>
        public object Tag { get; set; }
        public string FromFieldName { get; set; }
        public bool GetBlobFieldValue { get; set; }
        public object LastChange { get; private set; }
        public int MaxRecords { get; set; }

        /// <summary>
        /// Read from the server, not from local data; the table keeps no local data, so every open
        /// goes to the server anyway.
        /// </summary>
        public bool OnlineOnly { get; set; }
        public string ObjectName { get; set; }

        /// <summary>
        /// The row a paged list starts its next page at; the open-data-set request carries no start
        /// row, so every open reads from the first row whatever this is set to.
        /// </summary>
        public int StartIndex { get; set; }
        public bool OnlyForGettingFields { get; set; }
        public cOrderBy OrderBy { get; set; }
        public int RowCount => Table?.Rows.Count ?? 0;

        /// <summary>
        /// The table shows no dialogs of its own: a failed call is thrown as ServerException
        /// whatever this is set to.
        /// </summary>
        public bool ShowErrorMessages { get; set; }

        /// <summary>
        /// A filter of many comparisons goes to the server in one open like any other, so this
        /// changes nothing.
        /// </summary>
        public bool UseBulkFilter { get; set; }
        public IDataRowCollection Rows => Table?.Rows;

        /// <summary>
        /// The GUID of the table's object; empty when the object is unknown.
        /// </summary>
        public string ObjectGuid => connector.GetDatabaseObjectGUID(ObjectName);

        /// <summary>
        /// The field definitions the last read brought; null before the first read.
        /// </summary>
        public cFields MetaData => Fields;

        /// <summary>
        /// The path of the platform the table's data comes from ("platform id/number"); null when
        /// nobody set it.
        /// </summary>
        public string PlatformPath { get; set; }

        /// <summary>
        /// The form data of the object (the table as the connector last read it for a control).
        /// </summary>
        public DataTableForm Form { get; } = new DataTableForm();

        public class DataTableForm
        {
            public object Data { get; set; }
        }

        /// <summary>
        /// The fields of the row a user of the table is working on (a list's row being edited);
        /// null when none.
        /// </summary>
        public cFields CurrentRow { get; set; }
        public IDataTable Table { get; set; }
        public bool WithoutAdditonalFilters { get; set; }
        public cWorkflowStateMethods WorkflowStateMethods { get; set; }

        /// <summary>
        /// The value of a field of the current record, or null when the table has no such field.
        /// </summary>
        public object Item(string fieldName)
        {
            return Fields?.Item(fieldName)?.Value;
        }

        public cFieldNames GetUniqueFieldValueNames()
        {
            cFieldNames names = new cFieldNames();
            if (Fields != null)
                names.AddRange(Fields.Values.Where(f => f != null && f.UniqueIndexField).Select(f => f.Name));
            return names;
        }

        public void Clear()
        {
            Table?.Clear();
        }

        public object[] Column(string fieldName)
        {
            if (Table == null)
                return new object[0];
            object[] values = new object[Table.Rows.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = Table.Rows[i][fieldName];
            return values;
        }

        /// <summary>
        /// The fields of the current record (Fields), each with its value and type name.
        /// </summary>
        public IEnumerator<ServerConnectorDataRow> GetEnumerator()
        {
            if (Fields == null)
                yield break;
            foreach (var field in Fields)
            {
                if (field.Value != null)
                    yield return new ServerConnectorDataRow(field.Key, field.Value.Value, field.Value.Type.ToString());
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            Table?.Dispose();
            Table = null;
        }

        #region Open

        public Task Open(cFilter filter) => Open(filter, null, null, null, true, true);
        public Task Open(cFilter filter, IServerConnectorDataTable fromRecord) => Open(filter, null, null, fromRecord, true, true);
        public Task Open(cFilter filter, IServerConnectorDataTable fromRecord, bool openRemote) => Open(filter, null, null, fromRecord, openRemote, true);
        public Task Open(cFilter filter, bool setControlState, IServerConnectorDataTable fromRecord) => Open(filter, null, null, fromRecord, true, true);
        public Task Open(cFilter filter, bool setControlState, IServerConnectorDataTable fromRecord, bool openRemote) => Open(filter, null, null, fromRecord, openRemote, true);
        public Task Open(cFilter filter, bool setControlState, IServerConnectorDataTable fromRecord, bool openRemote, bool setChildObjects) => Open(filter, null, null, fromRecord, openRemote, setChildObjects);
        public Task Open(cFilter filter, cOrderBy orderBy, IServerConnectorDataTable fromRecord) => Open(filter, null, orderBy, fromRecord, true, true);
        public Task Open(cFilter filter, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote) => Open(filter, null, orderBy, fromRecord, openRemote, true);
        public Task Open(cFilter filter, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote, bool setChildObjects) => Open(filter, null, orderBy, fromRecord, openRemote, setChildObjects);
        public Task Open(cFilter filter, cAggregateFields aggregateFields, cOrderBy orderBy, IServerConnectorDataTable fromRecord) => Open(filter, aggregateFields, orderBy, fromRecord, true, true);
        public Task Open(cFilter filter, cAggregateFields aggregateFields, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote) => Open(filter, aggregateFields, orderBy, fromRecord, openRemote, true);

        /// <summary>
        /// The connector has no local copy of the data, so openRemote changes nothing: every open
        /// asks the server.
        /// </summary>
        public async Task Open(cFilter filter, cAggregateFields aggregateFields, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote, bool setChildObjects)
        {
            Filter = filter;
            AggregateFields = aggregateFields;
            OrderBy = orderBy;
            JsonMethod method = new Json.Json().GetMethodOpenDataSet(connector.ActiveJSONVersion, ObjectName, LoadAllColumns ? null : FieldNames, aggregateFields, DynamicQueryParameters, Attributes, filter, orderBy,
                MaxRecords, FetchBlockSize, GetBlobFieldValue, false, fromRecord?.ObjectName, FromFieldName, fromRecord?.Fields, CheckAttachments, CheckComments, CheckLikes, WithoutAdditonalFilters);
            await Read(method, setChildObjects);
            EditMode = eDataSetEditMode.None;
        }

        public Task Open(string filterText, bool filterTextFullText, IServerConnectorDataTable fromRecord) => Open(filterText, filterTextFullText, null, false, fromRecord, true);
        public Task Open(string filterText, bool filterTextFullText, IServerConnectorDataTable fromRecord, bool openRemote) => Open(filterText, filterTextFullText, null, false, fromRecord, openRemote);
        public Task Open(string filterText, bool filterTextFullText, bool setControlState, IServerConnectorDataTable fromRecord) => Open(filterText, filterTextFullText, null, setControlState, fromRecord, true);
        public Task Open(string filterText, bool filterTextFullText, bool setControlState, IServerConnectorDataTable fromRecord, bool openRemote) => Open(filterText, filterTextFullText, null, setControlState, fromRecord, openRemote);
        public Task Open(string filterText, bool filterTextFullText, cOrderBy orderBy, IServerConnectorDataTable fromRecord) => Open(filterText, filterTextFullText, orderBy, false, fromRecord, true);
        public Task Open(string filterText, bool filterTextFullText, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote) => Open(filterText, filterTextFullText, orderBy, false, fromRecord, openRemote);
        public Task Open(string filterText, bool filterTextFullText, cOrderBy orderBy, bool setControlState, IServerConnectorDataTable fromRecord) => Open(filterText, filterTextFullText, orderBy, setControlState, fromRecord, true);

        public async Task Open(string filterText, bool filterTextFullText, cOrderBy orderBy, bool setControlState, IServerConnectorDataTable fromRecord, bool openRemote)
        {
            FilterText = filterText;
            OrderBy = orderBy;
            JsonMethod method = new Json.Json().GetMethodOpenDataSet(connector.ActiveJSONVersion, ObjectName, LoadAllColumns ? null : FieldNames, AggregateFields, DynamicQueryParameters, Attributes, filterText, filterTextFullText,
                orderBy, MaxRecords, FetchBlockSize, GetBlobFieldValue, setControlState, fromRecord?.ObjectName, FromFieldName, fromRecord?.Fields, CheckAttachments, CheckComments, CheckLikes, WithoutAdditonalFilters);
            await Read(method, true);
            EditMode = eDataSetEditMode.None;
        }

        /// <summary>
        /// Reads the rows again with the filter and order of the last Open: the filter text when
        /// the table was opened with one and no filter, the filter otherwise.
        /// </summary>
        public Task RefreshAsync()
        {
            if (Filter == null && FilterText != null)
                return Open(FilterText, false, OrderBy, null);
            return Open(Filter, AggregateFields, OrderBy, null, true, true);
        }

        public Task OpenSQL(string sqlText) => OpenSQL(sqlText, null);

        public async Task OpenSQL(string sqlText, DynamicQueryParameters dynamicQueryParameters)
        {
            DynamicQueryParameters = dynamicQueryParameters;
            await Read(new Json.Json().GetMethodOpenDataSetSQL(connector.ActiveJSONVersion, sqlText, dynamicQueryParameters, MaxRecords, FetchBlockSize), false);
        }

        #endregion Open

        #region AddNew

        public Task AddNew() => AddNew(false);

        public async Task AddNew(bool setControlState)
        {
            await Read(new Json.Json().GetMethodDataSetAddNew(connector.ActiveJSONVersion, ObjectName, Fields, setControlState), false);
            EditMode = eDataSetEditMode.AddNew;
        }

        public async Task AddNew(string guidValue)
        {
            await AddNew(false);
            await SetFieldValue("GUID", guidValue);
        }

        public Task AddNew(string parentFieldName, string parentFieldGuid) => AddNew(parentFieldName, parentFieldGuid, false);

        public async Task AddNew(string parentFieldName, string parentFieldGuid, bool setControlState)
        {
            await AddNew(setControlState);
            await SetFieldValue(parentFieldName, parentFieldGuid, setControlState);
        }

        /// <summary>
        /// Readies the table for a detail view (its design type and setting) once a new record was
        /// started and its rows cleared: the table stays active and in AddNew mode, with the new
        /// record's fields kept for the view's controls.
        /// </summary>
        public Task InitializeAsync(string detailType, string detailSettings, bool setControlState)
        {
            IsActive = true;
            EditMode = eDataSetEditMode.AddNew;
            return Task.CompletedTask;
        }

        #endregion AddNew

        #region Delete

        public async Task<bool> Delete(string rowGuid)
        {
            await Read(new Json.Json().GetMethodDataSetDelete(connector.ActiveJSONVersion, ObjectName, rowGuid), null);
            connector.DoAfterDatabaseObjectChanged(ObjectName);
            return true;
        }

        public Task<bool> Delete(string rowGuid, int rowIndex) => Delete(rowGuid);

        #endregion Delete

        #region Update

        public Task Update() => Update(false);

        public async Task Update(bool setControlState)
        {
            await Read(new Json.Json().GetMethodDataSetUpdate(connector.ActiveJSONVersion, ObjectName, CurrentGuid, Fields, setControlState), false);
            EditMode = eDataSetEditMode.None;
            connector.DoAfterDatabaseObjectChanged(ObjectName);
        }

        /// <summary>
        /// The JSON messages of this client carry no file data, so a document cannot be sent.
        /// </summary>
        public Task UpdateWithData(byte[] fileData)
        {
            throw new NotSupportedException("Document data cannot be sent with an update.");
        }

        #endregion Update

        #region Rtf

        public bool IsRTF(string rtf)
        {
            return rtf != null && rtf.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal);
        }

        /// <summary>
        /// Drops groups, control words and braces and keeps the plain text.
        /// </summary>
        public string RtfToText(string rtf, bool fromWordFile)
        {
            if (!IsRTF(rtf))
                return rtf;
            string text = Regex.Replace(rtf, @"\\par[d]?", "\n");
            text = Regex.Replace(text, @"\{\\\*[^{}]*\}|\\[a-z]+-?\d* ?|[{}]", string.Empty);
            return text.Trim();
        }

        #endregion Rtf

        public bool IsAttributeTrue(string name)
        {
            return Attributes != null && Attributes.TryGetValue(name, out object value) && VelrinexConvert.ToBoolean(value);
        }

        #region Edit

        public Task Edit(IDataRow row) => Edit(row.GetGuid(), false);
        public Task Edit() => Edit(CurrentGuid, false);
        public Task Edit(bool setControlState) => Edit(CurrentGuid, setControlState);
        public Task Edit(string guid) => Edit(guid, false);
        public Task Edit(string guid, bool setControlState) => Edit(guid, setControlState, false);
        public Task Edit(bool setControlState, bool removeEditFlag) => Edit(CurrentGuid, setControlState, removeEditFlag);

        private async Task Edit(string guid, bool setControlState, bool removeEditFlag)
        {
            await Read(new Json.Json().GetMethodDataSetEdit(connector.ActiveJSONVersion, ObjectName, guid, Fields, setControlState, removeEditFlag, Attributes), false);
            EditMode = removeEditFlag ? eDataSetEditMode.None : eDataSetEditMode.Edit;
        }

        public Task CancelEdit() => CancelEdit(false);

        public async Task CancelEdit(bool setControlState)
        {
            await Read(new Json.Json().DataSetCancelEdit(connector.ActiveJSONVersion, ObjectName, CurrentGuid, setControlState), null);
            EditMode = eDataSetEditMode.None;
        }

        #endregion Edit

        public Task<bool> SetFieldValue(string fieldName, object value) => SetFieldValue(fieldName, value, false);

        public Task<bool> SetFieldValue(string fieldName, object value, bool setControlState)
        {
            cField field = Fields?.Item(fieldName);
            if (field == null)
                return Task.FromResult(false);
            field.Value = value;
            return Task.FromResult(true);
        }

        public Task<bool> SetFieldValue(cField field, object value) => SetFieldValue(field.Name, value, false);
        public Task<bool> SetFieldValue(cField field, object value, bool setControlState) => SetFieldValue(field.Name, value, setControlState);

        /// <summary>
        /// Takes the current fields (values already reset by the caller) as a new record that is
        /// not yet on the server: the next Update sends it as a new record.
        /// </summary>
        public void SetPending()
        {
            EditMode = eDataSetEditMode.AddNew;
        }

        public Task SetChildObject(IJsonElement elem)
        {
            ChildDatabaseObjects = elem.ChildDatabaseObjects;
            ExistsAttachments = elem.ExistsAttachments;
            ExistsComments = elem.ExistsComments;
            ExistsLikes = elem.ExistsLikes;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The key (GUID field) of the current record, or null before a load.
        /// </summary>
        public string CurrentGuid => Fields?.Item("GUID")?.ValueString;

        /// <summary>
        /// True when the user may not edit records of this object (no Edit permission on it).
        /// </summary>
        public bool IsReadOnly => !connector.GetPermissions(ObjectName).HasFlag(Permissions.Edit);

        /// <summary>
        /// Set by a caller that only reads the records it opens (document lookups).
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Sends the method and takes over the table of the reply. A reply "Exception..." or one
        /// with an "Error" element is thrown as a ServerException; with setChildObjects null the
        /// reply is only checked.
        /// </summary>
        private async Task Read(JsonMethod method, bool? setChildObjects)
        {
            string reply = await connector.DoMethod(connector.SessionGUID, method.Name, method.Data);
            if (reply.StartsWith("Exception", StringComparison.Ordinal))
                throw new ServerException(reply, ServerException.ServerErrorCode.NA);
            if (reply.Length == 0)
                return;

            JsonElement element = new JsonElement(reply);
            if (element.Elements.Exists("Error"))
                throw new ServerException(element.Elements["Error"].ValueString, ServerException.ServerErrorCode.NA);
            if (setChildObjects == null)
                return;

            element.CreateDataTable(connector.SessionGUID, ObjectName, Fields, Fields == null);
            Table = element.Table;
            Fields = element.Fields ?? Fields;
            Actions = element.Actions;
            WorkflowStateMethods = element.WorkflowStateMethods;
            LastChange = element.LastChange;
            if (setChildObjects == true)
                await SetChildObject(element);

            if (Table.Rows.Count > 0)
            {
                foreach (var field in Fields)
                    field.Value.Value = Table.Rows[0][field.Key];
            }
        }

        /// <summary>
        /// A table of objectName that stands for the record recordGuid (its Filter selects that
        /// record's GUID), built without a connector: it names the object and the record for a
        /// selection box that loads through its detail view. Open and the other server calls need
        /// a table built with a connector.
        /// </summary>
        public ServerConnectorDataTable(string objectName, string recordGuid, cFieldNames fieldNames)
            : this((IServerConnector)null, objectName, fieldNames)
        {
            if (!string.IsNullOrEmpty(recordGuid))
            {
                Filter = new cFilter();
                Filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, recordGuid));
            }
        }

        /// <summary>
        /// The information text of the object (a selection box shows its info button when this is
        /// empty or the user may see it); the server's reply carries none, so it is empty unless
        /// the user of the table sets it.
        /// </summary>
        public string ConnectorInformation { get; set; }

        /// <summary>
        /// The item (record object) the table's users are working on; the table only keeps it.
        /// </summary>
        public object CurrentItem { get; set; }

        /// <summary>
        /// The object whose records are the saved designs of this table's object (a list loads the
        /// first of them); null when the object has none.
        /// </summary>
        public string DesignObjectName { get; set; }
    }
}
