namespace Velrinex.Client.Windows.Controls.Lua
{
    /// <summary>
    /// The script each LuaEngine runs once while it is created (ExecuteLuaInitScript), after the
    /// engine has published its objects as Lua globals and imported the default types, and before
    /// any user script runs.
    /// </summary>
    internal static class Lua_System_Initialization
    {
        /// <summary>
        /// EngineInitialization publishes the engine's objects under the globals User_Interface,
        /// _utils, Connector, Logger and this (Device, DB and DBProvider keep their names). Scripts,
        /// and the Lua editor's completion list (CompletionHelper), address them as UserInterface,
        /// Utils, ServerConnector, LuaLogger and LuaEngine: the script gives them those names.
        /// </summary>
        public const string InitScript =
            "UserInterface = User_Interface\n" +
            "Utils = _utils\n" +
            "ServerConnector = Connector\n" +
            "LuaLogger = Logger\n" +
            "LuaEngine = this\n";
    }
}
