/*
 * Wraps a System.Data.SqlClient command behind ISqlCommand. The constructor unwraps a
 * SqlConnectionDesktop to reach its underlying SqlConnection, and query results are copied into a
 * DataTableDesktop.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector.SqlClient;
using Velrinex.Client.Windows.DataLayer;
using System;
using System.Data.SqlClient;

namespace Velrinex.Client.Windows.ServerCommunicator.SqlClient;

[UsedByPlugins]
public class SqlCommandDesktop : ISqlCommand
{
    private readonly SqlCommand _sqlCommand;

    public SqlCommandDesktop() { }
    public SqlCommandDesktop(string sqlQuery, ISqlConnection connection) 
    {
        // Only SqlConnectionDesktop exposes the raw SqlConnection the command needs, so any other
        // ISqlConnection implementation is rejected here.
        if (connection is not SqlConnectionDesktop sqlConnection)
        {
            throw new ArgumentException("Der Connection-Typ muss ein SqlConnectionDesktop sein.", nameof(connection));
        }

        _sqlCommand = new SqlCommand(sqlQuery, sqlConnection.Connection);
    }

    public int CommandTimeout { get => _sqlCommand.CommandTimeout; set => _sqlCommand.CommandTimeout = value; }
    /// <summary>
    /// Factory method that builds and returns a separate command instead of configuring this one.
    /// </summary>
    public ISqlCommand Create(string sqlQuery, ISqlConnection connection)
        => new SqlCommandDesktop(sqlQuery, connection);

    public void ExecuteNonQuery()
        => _sqlCommand.ExecuteNonQuery();

    public IDataTable ExecuteReader()
    {
        SqlDataReader dataReader = _sqlCommand.ExecuteReader();
        DataTableDesktop dataTable = new DataTableDesktop();
        // Load fills the table from the reader's rows, so the caller receives the result as
        // IDataTable.
        dataTable.Load(dataReader);
        return dataTable;
    }
}
