namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// The event name the date-time picker compares against (the lowercased name of its change
    /// event), and the names of two element properties.
    /// </summary>
    internal static class CachedStringResource
    {
        internal const string TextChangedCached = "textchanged";

        internal const string UIElementTag = "Tag";

        internal const string ControlTypeCached = "ControlType";
    }
}
