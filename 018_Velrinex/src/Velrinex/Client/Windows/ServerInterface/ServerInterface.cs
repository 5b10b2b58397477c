/*
 * Static helpers that connect the desktop client to a server through an IServerConnector and
 * manage its session. InitialiseServerConnection builds a private instance that holds the
 * connection data and a new ServerConnector. It starts session registration in the background and
 * returns the connector at once, so callers can get it before registration has finished.
 * CheckConnectionState tests a connector by opening an online-only "Users" table filtered to the
 * logged-in user. ChangeCompanyClient switches the active client database, and DeRegisterSession
 * ends the session.
 */
using System;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.ServiceClient;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;
using Velrinex.Types;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.ServerInterface
{
    public partial class ServerInterface
    {
        public static string ApplicationName { get; set; } = "Velrinex.Desktop";

        public static string DefaultApplicationName { get; } = "Velrinex.Desktop";

        /// <summary>
        /// Returns true only if the whole probe, including opening the table, finishes without an
        /// exception. A null connector is logged and gives false.
        /// </summary>
        public static async Task<bool> CheckConnectionState(IServerConnector? serverConnector)
        {
            if (serverConnector == null)
            {
                Log.Error(typeof(ServerInterface), "No server connector for connection test.");
                return false;
            }
            try
            {
                IActiveUserInfo activeUserInfo = serverConnector.GetActiveUserData();

                cFilter pcFilter = new cFilter();
                // The filter limits the probe to the row of the logged-in username.
                pcFilter.Comparisons.Add(new cFilterComparison("UserName", eFieldComparison.Equal, serverConnector.LoginData.Username));

                ServerConnectorDataTable dataTable = new ServerConnectorDataTable(serverConnector, "Users", new cFieldNames { "UserName" });
                dataTable.OnlineOnly = true;
                // The loaded rows are not read afterwards. Only whether Open throws decides the
                // result.
                await dataTable.Open(pcFilter, null);

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(typeof(ServerInterface), "Exception Connection Test.", ex);
                return false;
            }
        }

        /// <summary>
        /// Calls the full overload with the language code of LanguageHelper.DefaultLanguage.
        /// </summary>
        public static bool InitialiseServerConnection(string database, string server, string? port, bool https, string user, string password, out IServerConnector? serverConnector)
        {
            return InitialiseServerConnection(database, server, port, https, user, password, out serverConnector, LanguageHelper.DefaultLanguage.LanguageCode);
        }

        public static bool InitialiseServerConnection(string database, string server, string? port, bool https, string user, string password, out IServerConnector? serverConnector, string languageCode)
        {
            try
            {
                // The constructor only stores the values and creates the connector. No server call
                // happens here.
                ServerInterface serverInterface = new ServerInterface(database, server, port, https, user, password, languageCode);
                // Registration runs on the thread pool and is not awaited. True from this method
                // means only that the connector exists and the environment check did not throw.
                // Exceptions inside RegisterSessionOnServer are not seen by this catch block.
                Task _ = Task.Run(async () => await serverInterface.RegisterSessionOnServer());
                serverConnector = serverInterface.serverConnector;
                // May run while registration is still in progress on the background task.
                EnvironmentCheck.CheckEnvironment(serverConnector);
                return true;
            }
            catch (Exception exception)
            {
                Log.Error(typeof(ServerInterface), "Exception in ServerInterface.", exception);
                // The out parameter must be set on every path. Null goes with the false result.
                serverConnector = null;
                return false;
            }
        }

        /// <summary>
        /// A null connector returns without doing anything. Exceptions from DeregisterSession are
        /// logged and not rethrown.
        /// </summary>
        public static void DeRegisterSession(IServerConnector? serverConnector)
        {
            try
            {
                if (serverConnector == null)
                {
                    return;
                }
                serverConnector.DeregisterSession();
            }
            catch (Exception exception)
            {
                Log.Error(typeof(ServerInterface), "Exception in ServerInterface.", exception);
            }
        }

        public static async Task<bool> ChangeCompanyClient(IServerConnector? serverConnector, string clientGuid, bool updateUsersTable)
        {
            bool result = false;

            // An empty clientGuid is logged but not rejected. It is still passed to SwitchClient.
            if (string.IsNullOrEmpty(clientGuid))
            {
                // change to internal db
                Log.Error(typeof(ServerInterface), $"CompanyClient is empty: '{clientGuid}', using internal database.");
            }

            // Read before the switch so the log below can show both the old client and the new
            // one.
            IActiveUserInfo savedUser = await serverConnector.GetActiveUserData(true);

            // An empty guid never takes this early exit. For example, clientGuid "" with
            // ActiveClient "" still goes on to SwitchClient.
            if (!string.IsNullOrEmpty(clientGuid) && clientGuid == savedUser.ActiveClient)
            {
                // If user already works on same client DB, there is no need for the code to continue.
                Log.Debug(typeof(ServerInterface), $"CompanyClient has not changed: {savedUser.ActiveClient}");
                return false;
            }

            await serverConnector.SwitchClient(clientGuid, updateUsersTable);
            result = true;

            IActiveUserInfo activeUserInfo = await serverConnector.GetActiveUserData(true);

            Log.Debug(typeof(ServerInterface), $"CompanyClient has changed: {savedUser.ActiveClient} -> {activeUserInfo.ActiveClient}.");

            // True once the switch has gone through; the unchanged path returned false above.
            return result;
        }

        /// <summary>
        /// Order matters: saved login data is loaded, the REST client is built, and server info is
        /// fetched. Then LoginData is replaced with this instance's values before RegisterSession
        /// reads them. User infos are cached only after registration.
        /// </summary>
        private async Task RegisterSessionOnServer()
        {
            this.serverConnector.LoadLoginData();
            // Convert.ToInt32 turns a null port into 0. A non-numeric port throws FormatException,
            // which ends the background task.
            this.serverConnector.ServiceClient = new RestServiceClient(this.server, Convert.ToInt32(this.port), this.https);
            await this.serverConnector.GetServerInfo();

            // Replaces whatever LoadLoginData loaded with this instance's connection values.
            this.serverConnector.LoginData = new LoginData
            {
                ClientType = "Desktop",
                IsDesktopClient = true,
                LoginCompleted = false,
                Database = this.dataBaseName,
                Username = this.user,
                Password = this.password,
                Server = this.server,
                Port = this.port,
                Language = this.languageCode
            };

            Log.Info(this, "ServerConnection");

            await this.serverConnector.RegisterSession(
                this.dataBaseName,
                this.serverConnector.LoginData.AutomaticLogoffAfter,
                this.user,
                this.password,
                this.languageCode,
                "Desktop",
                null);

            await new ServerDataFetcher(this.serverConnector).FetchUserInfosIntoCache();
        }

        /// <summary>
        /// Keeps the connection data and makes the connector that RegisterSessionOnServer signs in
        /// with.
        /// </summary>
        private ServerInterface(string database, string server, string? port, bool https, string user, string password, string? languageCode)
        {
            this.dataBaseName = database;
            this.server = server;
            this.port = port;
            this.https = https;
            this.user = user;
            this.password = password;
            this.languageCode = languageCode;
            // The same connector object is used by RegisterSessionOnServer and returned to the
            // caller of InitialiseServerConnection.
            this.serverConnector = new ServerConnector();
        }

        private readonly string server;

        private readonly string? port;

        private readonly string dataBaseName;

        private readonly string user;

        private readonly string password;

        private readonly bool https;

        private readonly string? languageCode;

        private readonly IServerConnector serverConnector;
    }
}
