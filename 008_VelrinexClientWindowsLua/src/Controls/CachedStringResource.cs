namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// The event name the date-time picker compares against: the lowercased name of its change
    /// event.
    /// </summary>
    internal static class CachedStringResource
    {
        internal const string TextChangedCached = "textchanged";
    }
}
