/*
 * Declares a data table held through an IServerConnector. Callers set query state such as Filter,
 * OrderBy, Fields, AggregateFields, FetchBlockSize and MaxRecords, load records with an Open or
 * OpenSQL overload, then read Rows and RowCount. Rows are added or changed through AddNew, Edit
 * and SetFieldValue, with Update, CancelEdit and Delete alongside. The loading and editing methods
 * return Task, so callers must await them before reading results. Many overloads differ only by
 * trailing flags such as setControlState, openRemote and setChildObjects.
 */
using Velrinex.Client.Common.DataLayer.Json;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// Connector, Rows, RowCount and LastChange are read-only here, so callers cannot replace them
    /// through this interface.
    /// </summary>
    [UsedByPlugins]
    public interface IServerConnectorDataTable
    {
        // Actions
        cActions Actions { get; set; }

        // AggregateFields
        cAggregateFields AggregateFields { get; set; }

        // Attributes
        Dictionary<string, object> Attributes { get; set; }

        // CheckAttachments
        bool CheckAttachments { get; set; } 

        // CheckComments
        bool CheckComments { get; set; }

        // CheckLikes
        bool CheckLikes { get; set; }

        // ChildDatabaseObjects
        cChildDatabaseObjects ChildDatabaseObjects { get; set; }

        // Connector
        IServerConnector Connector { get; }

        // DeleteDocument
        bool DeleteDocument { get; set; }

        // DynamicQueryParameters
        DynamicQueryParameters DynamicQueryParameters { get; set; }

        // EditMode
        eDataSetEditMode EditMode { get; set; }

        // ExistsAttachments
        bool ExistsAttachments { get; set; }

        // ExistsComments
        bool ExistsComments { get; set; }

        // ExistsLikes
        bool ExistsLikes { get; set; }

        // FetchBlockSize
        int FetchBlockSize { get; set; } 

        // FieldNames
        cFieldNames FieldNames { get; set; }

        // Fields
        cFields Fields { get; set; }

        // Filter
        cFilter Filter { get; set; }

        // FilterText
        string FilterText { get; set; }

        // FromFieldName
        string FromFieldName { get; set; }

        // GetBlobFieldValue
        bool GetBlobFieldValue { get; set; }

        // LastChange
        object LastChange { get; }

        // MaxRecords
        int MaxRecords { get; set; }

        // ObjectName
        string ObjectName { get; set; }

        // OnlyForGettingFields
        bool OnlyForGettingFields { get; set; }

        // OrderBy
        cOrderBy OrderBy { get; set; }

        // RowCount
        int RowCount { get; }

        // Rows
        IDataRowCollection Rows { get; }

        // Table
        IDataTable Table { get; set; }

        // WithoutAdditonalFilters
        bool WithoutAdditonalFilters { get; set; }

        // WorkflowStateMethods
        cWorkflowStateMethods WorkflowStateMethods { get; set; }

        cFieldNames GetUniqueFieldValueNames();

        void Clear();

        /// <summary>
        /// The result is an untyped object array, so callers must cast each element to the field's
        /// actual type.
        /// </summary>
        object[] Column(string fieldName);

        /// <summary>
        /// The interface does not extend IDisposable, so a using statement will not compile against
        /// it and Dispose must be called explicitly.
        /// </summary>
        void Dispose();

        #region Open

        /// <summary>
        /// Takes raw SQL text instead of a cFilter. The second overload passes
        /// DynamicQueryParameters per call, separate from the DynamicQueryParameters property.
        /// </summary>
        Task OpenSQL(string sqlText);
        Task OpenSQL(string sqlText, DynamicQueryParameters dynamicQueryParameters);

        /// <summary>
        /// Each cFilter-based overload takes a fromRecord table argument, and longer overloads add
        /// flags at the end.
        /// </summary>
        [UsedByPlugins]
        Task Open(cFilter filter, IServerConnectorDataTable fromRecord);

        Task Open(cFilter filter, IServerConnectorDataTable fromRecord, bool openRemote);
        Task Open(cFilter filter, bool setControlState, IServerConnectorDataTable fromRecord);
        Task Open(cFilter filter, bool setControlState, IServerConnectorDataTable fromRecord, bool openRemote);
        Task Open(cFilter filter, bool setControlState, IServerConnectorDataTable fromRecord, bool openRemote, bool setChildObjects);

        /// <summary>
        /// Text-based variants take the filter as a string, and filterTextFullText selects how that
        /// string is treated.
        /// </summary>
        Task Open(string filterText, bool filterTextFullText, IServerConnectorDataTable fromRecord);
        Task Open(string filterText, bool filterTextFullText, IServerConnectorDataTable fromRecord, bool openRemote);
        Task Open(string filterText, bool filterTextFullText, bool setControlState, IServerConnectorDataTable fromRecord);
        Task Open(string filterText, bool filterTextFullText, bool setControlState, IServerConnectorDataTable fromRecord, bool openRemote);

        /// <summary>
        /// Adds an explicit cOrderBy to the filter-based open.
        /// </summary>
        Task Open(cFilter filter, cOrderBy orderBy, IServerConnectorDataTable fromRecord);

        [UsedByPlugins]
        Task Open(cFilter filter, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote);

        Task Open(cFilter filter, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote, bool setChildObjects);

        /// <summary>
        /// Also takes cAggregateFields, the same type as the AggregateFields property.
        /// </summary>
        Task Open(cFilter filter, cAggregateFields aggregateFields, cOrderBy orderBy, IServerConnectorDataTable fromRecord);

        Task Open(cFilter filter, cAggregateFields aggregateFields, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote);

        Task Open(cFilter filter, cAggregateFields aggregateFields, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote, bool setChildObjects);

        Task Open(string filterText, bool filterTextFullText, cOrderBy orderBy, IServerConnectorDataTable fromRecord);
        Task Open(string filterText, bool filterTextFullText, cOrderBy orderBy, IServerConnectorDataTable fromRecord, bool openRemote);
        Task Open(string filterText, bool filterTextFullText, cOrderBy orderBy, bool setControlState, IServerConnectorDataTable fromRecord);
        Task Open(string filterText, bool filterTextFullText, cOrderBy orderBy, bool setControlState, IServerConnectorDataTable fromRecord, bool openRemote);

        #endregion Open

        #region AddNew

        /// <summary>
        /// AddNew can take a preset GUID string, or a parent field name and parent GUID pair.
        /// </summary>
        Task AddNew(bool setControlState);

        [UsedByPlugins]
        Task AddNew();

        Task AddNew(string guidValue);
        Task AddNew(string parentFieldName, string parentFieldGuid);
        Task AddNew(string parentFieldName, string parentFieldGuid, bool setControlState);

        #endregion AddNew

        #region Delete

        /// <summary>
        /// Deletion is keyed by a row GUID string, with an optional row index. The Task&lt;bool&gt;
        /// lets callers check the outcome.
        /// </summary>
        Task<bool> Delete(string rowGuid);
        Task<bool> Delete(string rowGuid, int rowIndex);

        #endregion Delete

        #region Update

        [UsedByPlugins]
        Task Update();

        /// <summary>
        /// Takes a byte array, unlike the parameterless Update.
        /// </summary>
        Task UpdateWithData(byte[] fileData);
        Task Update(bool setControlState);

        #endregion Update

        #region Rtf

        /// <summary>
        /// Rtf helpers are synchronous string operations.
        /// </summary>
        bool IsRTF(string rtf);
        string RtfToText(string rtf, bool fromWordFile);

        #endregion Rtf

        bool IsAttributeTrue(string name);

        /// <summary>
        /// Edit can target a given IDataRow, a row GUID, or no explicit row. One overload adds
        /// removeEditFlag.
        /// </summary>
        Task Edit(IDataRow row);

        Task Edit();
        Task Edit(bool setControlState);

        Task Edit(string guid);
        Task Edit(string guid, bool setControlState);

        Task Edit(bool setControlState, bool removeEditFlag);

        /// <summary>
        /// Fields can be addressed by name or by cField, and each returns Task&lt;bool&gt; for the
        /// caller to check.
        /// </summary>
        Task<bool> SetFieldValue(string fieldName, object value);
        Task<bool> SetFieldValue(string fieldName, object value, bool setControlState);

        Task<bool> SetFieldValue(cField field, object value);
        Task<bool> SetFieldValue(cField field, object value, bool setControlState);

        /// <summary>
        /// Takes an IJsonElement as input.
        /// </summary>
        Task SetChildObject(IJsonElement elem);

        Task CancelEdit();
        Task CancelEdit(bool setControlState);
    }
}
