namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// The texts of the Lua controls' messages (ControlLocalizedStrings.resx beside this file).
    /// </summary>
    internal class ControlLocalizedStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Velrinex.Client.Windows.Lua.Controls.ControlLocalizedStrings", typeof(ControlLocalizedStrings).Assembly);

        internal static string ControlsUserInteralLuaEngineFailure => ResourceManager.GetString("ControlsUserInteralLuaEngineFailure");
    }
}
