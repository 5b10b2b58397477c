/*
 * Logs a client into the server by registering a session, either with a username and password or
 * after an SSPI token exchange, and saves admin settings under the resulting session.
 * RegisterSessionInternal stores the login fields and a fresh LoginData, creates a new SessionGUID
 * and adds it to the cache manager. It then sends the register-session method, checks the reply,
 * marks the connector logged in and reloads field definitions for that session.
 * RegisterSessionWithSspi first runs the handshake through SspiSessionBuilder, then calls
 * RegisterSessionInternal with an empty username and password. SaveAdminSettings sends its request
 * under whatever SessionGUID a registration last set.
 */
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Types;
using System.Diagnostics.CodeAnalysis;
using Velrinex.Client.Common.Utils.AdminSettings;
using SessionIdentifier = System.Guid;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        /// <summary>
        /// Connector state is changed before the server call, so if the call throws, the login
        /// fields, LoginData and SessionGUID are already replaced and the session is in the cache,
        /// but IsLoggedIn is not set here.
        /// </summary>
        async Task RegisterSessionInternal(string database, string automaticLogoffAfter, string username, string password, string language, string applicationType, bool bFast = false, Guid? sspiSessionId = null, Guid? clientGuid = null)
        {

            ServerConnector serverDataProvider = this;

            serverDataProvider.loginDatabase = database;

            serverDataProvider.loginUsername = username;

            serverDataProvider.loginLanguage = language;

            // Keeps the server name and port from any earlier LoginData, because a new LoginData
            // object replaces the old one below.
            string server = string.Empty;
            string port = string.Empty;

            if (serverDataProvider.LoginData != null)
            {
                server = serverDataProvider.LoginData.Server;
                port = serverDataProvider.LoginData.Port;
            }

            LoginData loginData = new LoginData();

            loginData.Database = serverDataProvider.loginDatabase;
            loginData.Username = serverDataProvider.loginUsername;
            loginData.Language = serverDataProvider.loginLanguage;
            loginData.Server = server;
            loginData.Port = port;

            serverDataProvider.LoginData = loginData;
            ServerConnector serverConnector = serverDataProvider;
            // Each call makes a new GUID, so a repeated login replaces the previous SessionGUID
            // rather than reusing it.
            Guid guid = Guid.NewGuid();
            string sessionGuid = guid.ToString();
            serverConnector.SessionGUID = sessionGuid;

            ServerDataCacheManager.AddSession(serverDataProvider.SessionGUID);

            string timeZone = TimeZoneInfo.Local.Id;

            JsonMethod m = new Velrinex.Client.Common.Json.Json().GetMethodRegisterSession(serverDataProvider.ActiveJSONVersion, serverDataProvider.SessionGUID, serverDataProvider.DeviceName, database, automaticLogoffAfter, username, password, language, applicationType, sspiSessionId, clientGuid, timeZone);

            // The call passes an empty string as its session id, while the new SessionGUID travels
            // inside the method data.
            string str = await serverDataProvider.DoMethod(string.Empty, m.Name, m.Data, new TimeSpan?());

            // An empty reply skips every check below, and the session is still marked logged in.
            if (str.Length > 0)
            {
                JsonElement x = new JsonElement(str);

                // Error is checked first, so a reply carrying both Error and IsPasswordExpired
                // throws the generic exception with the server's message.
                if (x.Elements.Exists("Error"))
                    throw new Exception(((object)x.Elements.Item("Error").Value).ToString());
                // bool.Parse accepts only "true" or "false", ignoring case; any other value throws
                // FormatException here.
                if (x.Elements.Exists("IsPasswordExpired") && bool.Parse(((object)x.Elements.Item("IsPasswordExpired").Value).ToString()))
                    throw new PasswordExpiredException();

                // A username in the reply overrides the one sent; on the SSPI path the sent
                // username is empty, so this is the only way LoginData gets one.
                if (x.Elements.Exists("username"))
                    serverDataProvider.LoginData.Username = ((object)x.Elements.Item("username").Value).ToString();

                // A reply value of "7" gives PasswordExpirationInDays = 7; if the element is
                // absent, the earlier value is kept.
                if (x.Elements.Exists("PasswordExpirationIn"))
                    serverDataProvider.PasswordExpirationInDays = new int?(int.Parse(((object)x.Elements.Item("PasswordExpirationIn").Value).ToString()));
            }

            serverDataProvider.Application = new ApplicationInfo { Id = applicationType, ClientId = clientGuid?.ToString() };

            serverDataProvider.IsLoggedIn = true;

            // Cached field definitions for the new session id are cleared before any reload, so
            // none carry over.
            new JsonElement().ClearFieldDefinitions(serverDataProvider.SessionGUID);

            if (serverDataProvider.IsFeatureSupported(Features.GetFieldDefinitions))
            {

                await serverDataProvider.GetFieldDefinitions();

            }
            else
            {
                Log.Info(serverDataProvider, "Login", (Exception)null, "Based on Veltrano");
            }

        }

        /// <summary>
        /// Failures are logged and rethrown with throw;, which keeps the original stack trace; the
        /// reply text is not examined.
        /// </summary>
        public async Task SaveAdminSettings(AdminSettings adminSettings)
        {

            ServerConnector serverDataProvider = this;

            try
            {
                
                    JsonMethod m = new Velrinex.Client.Common.Json.Json().GetMethodSaveAdminSettings(serverDataProvider.ActiveJSONVersion, adminSettings);

                    string str = await serverDataProvider.DoMethod(serverDataProvider.SessionGUID, m.Name, m.Data, new TimeSpan?());

            }

            catch (Exception ex)
            {

                Log.Error(serverDataProvider, ex, "SaveAdminSettings error");

                throw;
            }
        }

        public async Task RegisterSessionWithSspi(string database, string automaticLogoffAfter, string language, string applicationType, Guid? clientGuid)
        {

            ServerConnector serverDataProvider = this;

            // The platform check runs before any network traffic, so non-Windows callers fail
            // without contacting the server.
            if (!System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                throw new NotSupportedException("SSPI authentication is only supported on Windows");

            // The lambda captures this flag and sets it only when a round's reply is "ok".
            bool sspiSessionEstablished = false;

            // Each round sends the client token under the SSPI session id and returns the server's
            // token, decoded from base64, to the builder.
            Guid sspiSessionId = await serverDataProvider.SspiSessionBuilder.EstablishSspiSession((Func<Guid, byte[], Task<byte[]>>)(async (sessionId, token) =>
            {
                JsonMethod m = new Velrinex.Client.Common.Json.Json().GetMethodEstablishSspiSession(serverDataProvider.ActiveJSONVersion, sessionId, token);

                string str;
                {
                    str = await serverDataProvider.DoMethod(sessionId.ToString(), m.Name, m.Data, new TimeSpan?());
                }

                JsonElement jsonElement = new JsonElement(str);

                // Only "ok" and "error" are handled; any other response value throws
                // NotSupportedException carrying the whole reply.
                switch (jsonElement.Elements.Item("response").Value.ToString())
                {
                    case "ok":
                        byte[] numArray = Convert.FromBase64String(jsonElement.Elements.Item("token").Value.ToString());
                        sspiSessionEstablished = true;
                        return numArray;
                    case "error":
                        throw new Exception(jsonElement.Elements.Item("error_message").Value.ToString());
                }
                throw new NotSupportedException(str);
            }));

            // If the builder returns without any round having answered "ok", registration is not
            // attempted.
            if (!sspiSessionEstablished)
                throw new Exception("SSPI session could not be established");

            // Identity is carried by sspiSessionId instead of the empty username and password.
            await serverDataProvider.RegisterSessionInternal(database, automaticLogoffAfter, string.Empty, string.Empty, language, applicationType, false, new Guid?(sspiSessionId), clientGuid);

        }
    }
}
