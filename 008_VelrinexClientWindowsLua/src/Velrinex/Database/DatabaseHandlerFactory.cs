using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Database.Velrinex.Client
{
    /// <summary>
    /// The kinds of data access a script's list control can read its records through.
    /// </summary>
    public enum DatabaseHandlerTypes
    {
        /// <summary>The grid control's own loading through the server connector.</summary>
        DEVEXPRESS,
    }

    /// <summary>
    /// Hands a script's list control (the grid select) the data access it reads its records through.
    /// </summary>
    public static class DatabaseHandlerFactory
    {
        /// <summary>
        /// The data access for a control built by a script: the server connector the Lua engines
        /// use (LuaEngine.Connector).
        /// </summary>
        public static IServerConnector CreateHandlerforLua(DatabaseHandlerTypes type)
        {
            return global::Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector;
        }
    }
}
