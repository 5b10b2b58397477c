using System.IO;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;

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
    }
}
