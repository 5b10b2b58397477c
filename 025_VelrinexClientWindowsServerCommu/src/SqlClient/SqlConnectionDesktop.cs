/*
 * Wraps a System.Data.SqlClient connection behind ISqlConnection and hands the raw connection to
 * SqlCommandDesktop through Connection. Open must run before commands execute, and Close simply
 * disposes the underlying connection.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector.SqlClient;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Velrinex.Client.Windows.ServerCommunicator.SqlClient;

[UsedByPlugins]
public partial class SqlConnectionDesktop : IDisposable, ISqlConnection
{
    private readonly SqlConnection _sqlConnection;

    /// <summary>
    /// Internal, so only this assembly's command wrapper can reach the raw connection.
    /// </summary>
    internal SqlConnection Connection => _sqlConnection;

    public SqlConnectionDesktop() { }

    public SqlConnectionDesktop(string connectionString)
    {
        _sqlConnection = new SqlConnection(connectionString);
    }

    public void Dispose()
        => _sqlConnection.Dispose();

    public void Close()
        => Dispose();

    public ISqlConnection Create(string connectionString)
        => new SqlConnectionDesktop(connectionString);

    /// <summary>
    /// Resolves the local machine's host name, not the server's, and returns its first IPv4
    /// address; First throws if none is found.
    /// </summary>
    public string GetIp()
        => Dns.GetHostEntry(Dns.GetHostName()).AddressList.First(al => al.AddressFamily == AddressFamily.InterNetwork).ToString();

    public void Open()
        => _sqlConnection.Open();
}
