namespace Velrinex.Client.Windows.Lua.Controls
{
    /// <summary>
    /// The event and property names the date-time picker compares against: the lowercased name of its
    /// change event and the names of the properties whose change it passes on to the inner picker.
    /// </summary>
    internal static class CachedStringResource
    {
        internal const string TextChangedCached = "textchanged";

        internal const string UIElementTag = "Tag";

        internal const string ControlTypeCached = "ControlType";
    }
}
