/*
 * Declares a named JSON node. It holds a value and child Elements and can be backed by an
 * IDataTable. It also exposes a database object's fields, child objects, actions, workflow state
 * methods, and flags for attachments, comments and likes.
 */
using Velrinex.Database;

namespace Velrinex.Client.Common.DataLayer.Json
{
    public interface IJsonElement
    {
        string Name { get; set; }
        IJSONElements Elements { get; set; }
        object Value { get; set; }

        string ValueString { get; }
        IDataTable Table { get; set; }
        object LastChange { get; }

        cFields Fields { get; }
        cChildDatabaseObjects ChildDatabaseObjects { get; }
        cActions Actions { get; }
        bool ExistsAttachments { get; }
        bool ExistsComments { get; }
        bool ExistsLikes { get; }
        cWorkflowStateMethods WorkflowStateMethods { get; }

        /// <summary>
        /// The three reading methods take string input. The table methods are keyed by a session
        /// GUID and receive the caller's existing cFields.
        /// </summary>
        void ReadToken(string data);
        object[] DeserializeValues(string values);
        void LoadRows();

        void ClearFieldDefinitions(string sessionGuid);
        void UpdateDataTable(string sessionGuid, IDataTable table, string databaseObjectName, cFields existingFields);
        void CreateDataTable(string sessionGuid, string databaseObjectName, cFields existingFields, bool bCreateFields);
    }

}
