/*
 * Runs three server operations for the active session: appending a record-log row for an object
 * and record, asking the server to build the solution, and checking a password. Logging writes a
 * row through a server-backed data table. The other two build a JSON method for the active JSON
 * version and send it through DoMethod.
 */
using System;
using Velrinex.Types;
using Velrinex.Database;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Velrinex.Client.Common.PluginAttribute;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        /// <summary>
        /// Writes to the table named ":RecordLog" plus forObjectName, so "Order" gives
        /// ":RecordLogOrder", stamps the row with the active user's GUID and the local time, and
        /// returns the new row's GUID.
        /// </summary>
        public async Task<string> SaveRecordToRecordLog(string forObjectName, string recordGuid)
        {
            IActiveUserInfo userInfo = this.GetActiveUserData();
            ServerConnectorDataTable logTable = new ServerConnectorDataTable(this, ":RecordLog" + forObjectName);

            // AddNew has to come before the fields are set, and GUID is read only after Update has
            // saved the row.
            await logTable.AddNew();
            logTable.Fields[Velrinex.Client.Common.Logging.cDatabaseMessageLogger.cRecordGuid].Value = recordGuid;
            logTable.Fields[Velrinex.Client.Common.Logging.cDatabaseMessageLogger.cFellowGuid].Value = userInfo.GUID;
            logTable.Fields[Velrinex.Client.Common.Logging.cDatabaseMessageLogger.cDatetime].Value = DateTime.Now;

            await logTable.Update();

            return logTable.Fields["GUID"].ValueString;
        }

        public async Task<string> BuildSolution()
        {
            string result = string.Empty;

            JsonMethod method = new Json.Json().GetMethodBuildSolution(this.ActiveJSONVersion);
            string response = await this.DoMethod(this.SessionGUID, method.Name, method.Data, null);

            // The session's field definitions are cleared before the response is checked, so they
            // are cleared even when an error is thrown.
            new JsonElement().ClearFieldDefinitions(this.SessionGUID);

            // An empty response counts as success, and the method returns an empty string whenever
            // it does not throw.
            if (response.Length > 0)
            {
                JsonElement jE = new JsonElement(response);
                if (jE.Elements.Exists("Error"))
                {
                    throw new Exception(jE.Elements["ErrorMessage"].Value.ToString());
                }
            }

            return result;
        }

        public async Task<bool> ComparePasswords(string password)
        {
            bool result = false;

            try
            {
                JsonMethod method = new Json.Json().GetMethodComparePasswords(this.ActiveJSONVersion, password);
                // Stays false unless the reply parses as a boolean, such as "True" or "false".
                bool.TryParse(await DoMethod(this.SessionGUID, method.Name, method.Data, null), out result);
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

    }
}
