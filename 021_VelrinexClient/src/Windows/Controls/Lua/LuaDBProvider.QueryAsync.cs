/*
 * Forwards database requests from Lua-facing callers to an IServerConnector and returns the result
 * as a data table, a single string, or through a callback. Most methods are thin pass-throughs to
 * GetDataAsync overloads. The ILuaTable variant instead runs its fetch inside
 * connector.InvokeAsync and copies the value out through a captured local.
 */
using Microsoft.Win32;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.ServerConnector;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public partial class LuaDBProvider
    {
        #region obsolet
        /// <summary>
        /// The callback runs only when connectionString is non-null; otherwise the task completes
        /// without ever calling result.
        /// </summary>
        public async Task QueryAsync(IServerConnector connector, string connectionString, string viewInUse, string currentWorkplace, Database.cProcessParameters processParameters, Action<ServerConnectorDataTable> result)
        {
            if (connectionString != null)
            {
                var data = await connector.GetDataAsync(connectionString, viewInUse, currentWorkplace, processParameters);

                result(data);
            }
        }

        /// <summary>
        /// A null connectionString returns null without contacting the connector.
        /// </summary>
        public async Task<ServerConnectorDataTable> QueryAsync(IServerConnector connector, string connectionString, string viewInUse, string currentWorkplace, Database.cProcessParameters processParameters)
        {
            if (connectionString != null)
            {
                var data = await connector.GetDataAsync(connectionString, viewInUse, currentWorkplace, processParameters);

                return data;
            }
            else
            {
                return null;
            }
        }

        public async Task<string> ExecuteScalarAsync(IServerConnector connector, string connectionString, string viewInUse, string currentWorkplace, Database.cProcessParameters processParameters)
        {
            var data = await connector.GetDataAsync(connectionString, viewInUse, currentWorkplace, processParameters);
            // A null table, zero rows and a DBNull first cell all end in null, so callers cannot
            // tell them apart.
            if (data != null && data.Rows.Count>0)
            {
              
                    // Only the first column of the first row is read; DBNull yields null and
                    // other values are returned as their string form.
                    var value = data.Rows[0].ItemArray[0];
                    return value is DBNull ? null : value?.ToString();
                

            }
            return null;
        }

        public async Task<string> QueryGetRecordUpdateAsync(IServerConnector connector, string viewInUse, Database.cFields fields)
        {
            var vData = await connector.GetDataAsync(viewInUse, fields);
            return vData;
        }
        #endregion

        /// <summary>
        /// Both arguments are cast to concrete types, so a different ILuaTable implementation or a
        /// non-null non-LuaRequest request throws InvalidCastException.
        /// </summary>
        public async Task<string> QueryGetRecordUpdateAsync(IServerConnector connector, ILuaTable table, object request)
        {
            string result = null;
            await connector.InvokeAsync(async () =>
            {
                result = await connector.GetDataAsync((LuaInterfaces.LuaTable)table, (LuaRequest)request);
            });
            // Holds whatever the lambda assigned; it stays null if nothing was assigned before
            // InvokeAsync's task finished.
            return result;
        }
    }
}
