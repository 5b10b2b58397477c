using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// Reads of a whole table that wait for the server, for the mail senders that read their
    /// settings table without await.
    /// </summary>
    internal static class ServerConnectorTables
    {
        /// <summary>
        /// All records of the table, read now.
        /// </summary>
        public static ServerConnectorDataTable FetchTable(this IServerConnector connector, string name)
        {
            var table = new ServerConnectorDataTable(connector, name);
            table.Open(new cFilter(), null).GetAwaiter().GetResult();
            return table;
        }

        /// <summary>
        /// The text of the field in the table's first record; empty when there is none.
        /// </summary>
        public static string FillTable(this IServerConnector connector, IServerConnectorDataTable table, string fieldName)
        {
            if (table.RowCount == 0)
                return string.Empty;
            return table.Rows[0][fieldName]?.ToString() ?? string.Empty;
        }
    }
}
