namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Keys of the plug-in list in the GetServerVersion reply.
    /// </summary>
    public static class PluginInfoKeys
    {
        public const string PluginInfo = nameof(PluginInfo);
        public const string Name = nameof(Name);
        public const string Version = nameof(Version);
    }
}
