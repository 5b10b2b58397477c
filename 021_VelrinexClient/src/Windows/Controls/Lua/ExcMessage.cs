namespace Velrinex.Client.Windows.Controls.Lua
{
    /// <summary>
    /// The texts of the Lua engine's error reports (ExcMessage.resx beside this file).
    /// </summary>
    internal class ExcMessage
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Velrinex.Client.Windows.Controls.Lua.ExcMessage", typeof(ExcMessage).Assembly);

        internal static string obsoleteLuaCall => ResourceManager.GetString("obsoleteLuaCall");
        internal static string hinweis => ResourceManager.GetString("hinweis");
    }
}
