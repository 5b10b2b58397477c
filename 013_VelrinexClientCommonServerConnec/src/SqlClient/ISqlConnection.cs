/*
 * Abstracts an SQL connection that can be opened, closed, disposed and created from a connection
 * string.
 */
namespace Velrinex.Client.Common.ServerConnector.SqlClient
{
   public interface ISqlConnection
   {
      void Open();
      void Close();
      void Dispose();
      string GetIp();
      ISqlConnection Create(string connectionString);
   }
}
