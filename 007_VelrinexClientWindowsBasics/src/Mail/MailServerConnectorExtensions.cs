using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Database.Types;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// The server calls of the mail senders. The mail jobs, the transport, file reads and dialogs
    /// are methods of the server's session (DoMethod) that the client's message set (part 006)
    /// does not list; a server without them answers with its error reply, thrown as
    /// ServerException. Single values are read through ServerConnectorDataTable.
    /// </summary>
    public static class MailServerConnectorExtensions
    {
        public static Task<string> MailPerformJob(this IServerConnector connector, object job)
        {
            return Call(connector, nameof(MailPerformJob), JsonConvert.SerializeObject(job));
        }

        public static Task<string> EmTransAttachments(this IServerConnector connector, string mail, EMailAttachment[] attachments)
        {
            return Call(connector, nameof(EmTransAttachments), JsonConvert.SerializeObject(new { Mail = mail, Attachments = attachments }));
        }

        /// <summary>
        /// The content of a file of the server, null when the server sends none.
        /// </summary>
        public static async Task<byte[]> FGetFile(this IServerConnector connector, string fileName)
        {
            string reply = await Call(connector, nameof(FGetFile), fileName);
            return reply.Length == 0 ? null : Convert.FromBase64String(reply);
        }

        /// <summary>
        /// Asks the server to open the described view for the user; its answer is a number.
        /// </summary>
        public static int OpenDialog(this IServerConnector connector, string json)
        {
            string reply = Call(connector, nameof(OpenDialog), json).GetAwaiter().GetResult();
            return int.TryParse(reply, out int result) ? result : 0;
        }

        /// <summary>
        /// Calls the server's web API (its base address is url) and reads the answer as T.
        /// </summary>
        public static T GetData<T>(this IServerConnector connector, PerformMethod method, string url, string path, object body)
        {
            using var client = new RestClient(url);
            var request = new RestRequest(path, method == PerformMethod.POST ? Method.Post : Method.Get);
            if (body != null)
                request.AddJsonBody(body);
            RestResponse<T> response = client.Execute<T>(request);
            return response.Data;
        }

        /// <summary>
        /// The value of the field in the first record of the table that meets the conditions (a
        /// VelrinexWhereCondition as JSON); default when no record does.
        /// </summary>
        public static async Task<T> GetData1<T>(this IServerConnector connector, string tableName, string fieldName, string whereJson)
        {
            var where = JsonConvert.DeserializeObject<VelrinexWhereCondition>(whereJson) ?? new VelrinexWhereCondition();
            var filter = new cFilter();
            foreach (VelrinexWhereConditionItem condition in where.Conditions)
                filter.Comparisons.Add(new cFilterComparison(condition.FieldName, condition.Comparison == "=" ? eFieldComparison.Equal : eFieldComparison.Unequal, condition.Value?.Trim('\'').Replace("''", "'")));
            var table = new ServerConnectorDataTable(connector, tableName, fieldName);
            await table.Open(filter, null);
            return table.RowCount == 0 ? default : (T)Convert.ChangeType(table.Rows[0][fieldName], typeof(T));
        }

        /// <summary>
        /// The aggregate over the records of the table whose field has the value; an aggregate
        /// "COUNT(..." counts them, any other reads the aggregate's column of the first record.
        /// </summary>
        public static async Task<T> GetData1<T>(this IServerConnector connector, string tableName, string aggregate, string fieldName, string value)
        {
            var table = new ServerConnectorDataTable(connector, tableName, fieldName);
            await table.Open(new cFilter(new cFilterComparison(fieldName, eFieldComparison.Equal, value)), null);
            if (aggregate.StartsWith("COUNT(", StringComparison.OrdinalIgnoreCase))
                return (T)Convert.ChangeType(table.RowCount, typeof(T));
            return table.RowCount == 0 ? default : (T)Convert.ChangeType(table.Rows[0][aggregate], typeof(T));
        }

        static async Task<string> Call(IServerConnector connector, string method, string data)
        {
            string reply = await connector.DoMethod(connector.SessionGUID, method, data);
            if (reply.StartsWith("Exception", StringComparison.Ordinal))
                throw new ServerException(reply, ServerException.ServerErrorCode.NA);
            return reply;
        }
    }
}
