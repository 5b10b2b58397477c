using System.IO;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Document uploads of the Lua database provider (part 021, LuaDBProvider.AddDocument and
    /// AddDocumentAsync), handed on to the connector's data table.
    /// </summary>
    public static class DocumentServerConnectorExtensions
    {
        /// <summary>
        /// Reads the file fileName, adds a new record to the document object databaseObjectName and
        /// sends the file as its data; returns the new record's guid. The document's name and
        /// further fields (a Lua table in the callers) would travel with the file data, which the
        /// JSON messages of this client cannot carry: UpdateWithData throws NotSupportedException,
        /// so the new record is never written and the caller gets that exception.
        /// </summary>
        public static async Task<string> AddDocument(this IServerConnector connector, string databaseObjectName, object fileName, string name, object fields)
        {
            byte[] fileData = File.ReadAllBytes(fileName?.ToString());
            var table = new ServerConnectorDataTable(connector, databaseObjectName);
            await table.AddNew();
            await table.UpdateWithData(fileData);
            return table.CurrentGuid;
        }

        /// <summary>
        /// Opens the document record guid of databaseObjectName (DocumentManagement.OpenDocument).
        /// Its bytes come back as stored: a compressed payload is decrypted with password by the
        /// caller. Only a check-out opens the record for editing.
        /// </summary>
        public static async Task<ServerConnectorDataTable> GetDocument(this IServerConnector connector, string databaseObjectName, string password, string guid, bool checkOut, IServerConnectorDataTable fromRecord)
        {
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, guid));
            var table = new ServerConnectorDataTable(connector, databaseObjectName) { ReadOnly = !checkOut };
            await table.Open(filter, fromRecord);
            return table;
        }
    }
}
