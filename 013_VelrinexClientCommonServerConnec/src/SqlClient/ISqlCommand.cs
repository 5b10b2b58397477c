/*
 * Abstracts an SQL command: Create binds query text to a connection, and execution either returns
 * nothing or returns an IDataTable.
 */
using Velrinex.Client.Common.DataLayer;

namespace Velrinex.Client.Common.ServerConnector.SqlClient
{
    public interface ISqlCommand
    {
        void ExecuteNonQuery();
        IDataTable ExecuteReader();
        ISqlCommand Create(string sqlQuery, ISqlConnection connection);
        int CommandTimeout { get; set; }
    }
}
