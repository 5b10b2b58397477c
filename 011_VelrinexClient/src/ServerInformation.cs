using System;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Cache;

namespace Velrinex.Client
{
    /// <summary>
    /// What the main window knows of the server it is signed in to (MainWindowV2.Server): the
    /// connection state, the server data cache, the signed-in user and the licence. The window
    /// buttons read it for the info box and for the server administration button.
    /// </summary>
    public class ServerInformation
    {
        private readonly Func<IServerConnector> connector;

        /// <summary>
        /// The connector is read on each access, so a new sign-in (a new connector) is seen at once.
        /// </summary>
        public ServerInformation(Func<IServerConnector> connector)
        {
            this.connector = connector;
        }

        /// <summary>
        /// Whether a connector is signed in to the server.
        /// </summary>
        public bool IsConnected => this.connector()?.IsLoggedIn == true;

        /// <summary>
        /// The signed-in connector's server data cache (server version, plugin versions, licence
        /// information).
        /// </summary>
        public ServerDataCache DataCache => ServerDataCacheManager.GetCache(this.connector());

        /// <summary>
        /// The licence the server runs under. No licence server is reachable from the client, so
        /// its number, licensee and model stay empty.
        /// </summary>
        public ServerLicense License { get; } = new ServerLicense();

        /// <summary>
        /// The signed-in user: the name from the user's data, the login from the login data.
        /// </summary>
        public ServerUser ActiveUser
        {
            get
            {
                IServerConnector current = this.connector();
                return new ServerUser
                {
                    Name = current?.GetActiveUserData()?.FullName,
                    Login = current?.LoginData?.Username,
                };
            }
        }

        /// <summary>
        /// Whether the licence holds the given feature (Features); a licence check, which the
        /// client cannot make without the licence server, so it always refuses.
        /// </summary>
        public bool DoesFeatureExist(string feature)
        {
            return false;
        }
    }

    /// <summary>
    /// The licence details the info box shows.
    /// </summary>
    public class ServerLicense
    {
        public string Number { get; set; }

        public string Licensee { get; set; }

        public string Model { get; set; }
    }

    /// <summary>
    /// The signed-in user as the info box shows it.
    /// </summary>
    public class ServerUser
    {
        public string Name { get; set; }

        public string Login { get; set; }
    }

    /// <summary>
    /// The names of the licence features the client asks for (ServerInformation.DoesFeatureExist).
    /// </summary>
    public static class Features
    {
        /// <summary>
        /// The server administration module (the server settings button).
        /// </summary>
        public const string SERVERADMIN = "SERVERADMIN";
    }

    /// <summary>
    /// Formats a version for display (the info box's licence lines).
    /// </summary>
    public class VersionFormatter
    {
        public static VersionFormatter Instance { get; } = new VersionFormatter();

        /// <summary>
        /// The version's text ("1.2.3.4"); empty for no version.
        /// </summary>
        public string Format(Version version)
        {
            return version?.ToString() ?? string.Empty;
        }
    }
}
