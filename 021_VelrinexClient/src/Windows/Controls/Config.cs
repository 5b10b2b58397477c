using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The connection settings the controls reach without a connector of their own (the control
    /// field's text module import).
    /// </summary>
    public static partial class Config
    {
        /// <summary>
        /// The connector of the running session.
        /// </summary>
        public static IServerConnector ServerConnector => Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector;

        /// <summary>
        /// A connector to the server for the user's own work. The client holds one connection per
        /// session, so this is the session's connector.
        /// </summary>
        public static IServerConnector GetNewPersonalConnector()
        {
            return ServerConnector;
        }
    }
}
