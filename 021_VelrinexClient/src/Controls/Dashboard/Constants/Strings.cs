namespace Velrinex.Client.Controls.Dashboard
{
    /// <summary>
    /// Message texts of the dashboard's Lua scripts (Properties/Resources.resx of the controls).
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Put before the message of the error a Lua script raised.
        /// </summary>
        internal static string LuaScriptError => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Lua_ScriptError");

        /// <summary>
        /// {0}: the message of the error the button action script of a desktop extension raised.
        /// </summary>
        internal static string ErrorEvaluatingExtensionLuaButtonActionScript => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("DesktopExtension_ButtonActionScriptError");
    }
}
