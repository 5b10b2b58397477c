namespace Velrinex.Client.Windows.Controls.Lua
{
    /// <summary>
    /// The short texts of the Lua engine's messages (Ext.resx beside this file).
    /// </summary>
    internal class Ext
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Velrinex.Client.Windows.Controls.Lua.Ext", typeof(Ext).Assembly);

        internal static string warning => ResourceManager.GetString("warning");
        internal static string arrow => ResourceManager.GetString("arrow");
        internal static string truck_fire => ResourceManager.GetString("truck_fire");
    }
}
