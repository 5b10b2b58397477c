using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// Reads of the design records and the server's file keeping for the report printing.
    /// </summary>
    public static class PrintServerConnectorExtensions
    {
        /// <summary>
        /// The first record of the object whose fields have the values of the parameters' members
        /// (new { guid = ... }), as T by field name; null when none has. The where text names the
        /// same conditions in the server's words.
        /// </summary>
        public static T QueryOne<T>(this IServerConnector connector, string objectName, string where, object parameters) where T : class, new()
        {
            var filter = new cFilter();
            foreach (var member in parameters.GetType().GetProperties())
                filter.Comparisons.Add(new cFilterComparison(member.Name, eFieldComparison.Equal, member.GetValue(parameters)));
            var table = new ServerConnectorDataTable(connector, objectName);
            table.Open(filter, null).GetAwaiter().GetResult();
            if (table.RowCount == 0)
                return null;
            var result = new T();
            foreach (var property in typeof(T).GetProperties())
            {
                if (!property.CanWrite || table.Fields?.Exists(property.Name) != true)
                    continue;
                object value = table.Rows[0][property.Name];
                if (value != null && value != DBNull.Value && property.PropertyType == typeof(string))
                    property.SetValue(result, value.ToString());
            }
            return result;
        }

        /// <summary>
        /// The records of the object that meet the filter (all without one), with all their
        /// fields, read for a report in the given environment; the text of additional fields a
        /// caller passes along is not needed to read them.
        /// </summary>
        public static async Task<ServerConnectorDataTable> GetObjectsAsync(this IServerConnector connector, ReportEnvironment environment, string objectName, bool onlyRemote, cFilter filter, string additionalFields = null)
        {
            var table = new ServerConnectorDataTable(connector, objectName);
            await table.Open(filter ?? new cFilter(), null);
            return table;
        }

        /// <summary>
        /// Asks the server to keep or stop keeping the file from being deleted; the answer is the
        /// server's reply. A server without that method answers with its error reply, thrown as
        /// ServerException.
        /// </summary>
        public static async Task<string> SetPreventFileDeletion(this IServerConnector connector, string fileName, bool prevent)
        {
            string reply = await connector.DoMethod(connector.SessionGUID, nameof(SetPreventFileDeletion), JsonConvert.SerializeObject(new { FileName = fileName, Prevent = prevent }));
            if (reply.StartsWith("Exception", StringComparison.Ordinal))
                throw new ServerException(reply, ServerException.ServerErrorCode.NA);
            return reply;
        }

        /// <summary>
        /// The parameter field of a print setting as the print manager keeps it with the design:
        /// an empty field (DBNull) gives null, any other value is kept as the server stored it;
        /// the design is printed by the server, which fills its parameters there.
        /// </summary>
        public static object ResolveParameters(this IServerConnector connector, object parameter)
        {
            return parameter == DBNull.Value ? null : parameter;
        }
    }
}
