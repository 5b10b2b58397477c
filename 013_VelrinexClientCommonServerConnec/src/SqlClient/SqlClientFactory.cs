/*
 * Gives callers SQL commands and connections through a pair of prototype implementations that are
 * registered once with CreateFactory. CreateFactory must run first, because every other static
 * method throws while no instance is registered. A later call to CreateFactory replaces the pair
 * for all callers.
 */
using System;
using Velrinex.Client.Common.PluginAttribute;
namespace Velrinex.Client.Common.ServerConnector.SqlClient
{
    [UsedByPluginsAttribute]
    public class SqlClientFactory
    {
        private readonly ISqlCommand _sqlCommand;
        private readonly ISqlConnection _sqlConnection;
        /// <summary>
        /// Stays null until CreateFactory runs; the three accessor methods check it before use.
        /// </summary>
        private static SqlClientFactory _instance;

        private SqlClientFactory(ISqlCommand sqlCommand, ISqlConnection sqlConnection)
        {
            _sqlCommand = sqlCommand;
            _sqlConnection = sqlConnection;
        }
        public static ISqlCommand CreateSqlCommand(string sqlQuery,ISqlConnection connection)
        {
            if(_instance == null)
            {
                throw new Exception("SqlClientFactory not initialized");
            }
            // Object creation is delegated to the registered command prototype's Create method.
            return _instance._sqlCommand.Create(sqlQuery,connection);
        }

        public static ISqlConnection CreateConnection(string connectionString)
        {
            if (_instance == null)
            {
                throw new Exception("SqlClientFactory not initialized");
            }
            return _instance._sqlConnection.Create(connectionString);
        }
        [UsedByPluginsAttribute]
        public static void CreateFactory(ISqlCommand command,ISqlConnection connection)
        {
            // Overwrites any earlier instance, and the arguments are stored without checks.
            _instance = new SqlClientFactory(command,connection);
        }


        public static string GetIpAddress()
        {
            if (_instance == null)
            {
                throw new Exception("SqlClientFactory not initialized");
            }
            // The IP address comes from the registered prototype connection, not from any
            // connection that CreateConnection returned.
            return _instance._sqlConnection.GetIp();
        }
    }
}
