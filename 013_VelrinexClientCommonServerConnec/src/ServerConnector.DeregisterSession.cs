using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Indexing;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.ServerConnector
{
    using Velrinex.Client.Common.PluginAttribute;
    using Velrinex.Types;
    using Newtonsoft.Json;

    /// <summary>
    /// ServerConnector in charge to handle command towards the server.
    /// </summary>
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        /// <summary>
        /// Deregisters the current session at the server and marks the client as logged out.
        /// </summary>
        public async Task<string> DeregisterSession()
        {
            // The method always returns this empty string.
            string result = string.Empty;

            var deregJson = new Json.Json().GetMethodDeregisterSession(this.ActiveJSONVersion);

            try
            {
                var logoutTask = this.DoMethod(this.SessionGUID, deregJson.Name, deregJson.Data);
                await logoutTask;

                // Field definitions for this session are cleared only after the server call
                // completes; if DoMethod throws, they stay cached.
                new JsonElement().ClearFieldDefinitions(this.SessionGUID);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers never see a deregistration
                // failure.
                Log.Error(this, ex, "Deregistering failed.");
            }

            // Runs whether or not deregistration succeeded, so the client always ends up logged
            // out even when the server call throws.
            this.IsLoggedIn = false;

            return result;
        }
    }
}
