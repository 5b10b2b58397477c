namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Top-level keys of a saved detail-view layout (versions 2 and 3) that InitForm reads. The keys
    /// of a single form entry (type, name, field, header, view, object) are the short keys in
    /// DesignSettingsControlPropertyConstants; these entries stand above them and have none there.
    /// </summary>
    public static class JsonConstants
    {
        public const string Version = "Version";
        public const string Caption = "Caption";
        public const string Forms = "Forms";
        public const string FieldFilter = "FieldFilter";
    }

    /// <summary>
    /// Type codes of layout entries that DesignSettingsControlTypeConstants does not list: the
    /// dashboard panel and the child-object views other than the child grid.
    /// </summary>
    public static class ControlTypes
    {
        public const string DashboardPanel = "DashboardPanel";
        public const string ChildList = "ChildList";
        public const string ChildTree = "ChildTree";
        public const string ChildCards = "ChildCards";
    }

    public partial class VelrinexDetailViewEx
    {
        /// <summary>
        /// Name under which the layout's root group is registered; InitForm builds only the group
        /// of this name and unregisters it before building the layout again.
        /// </summary>
        private const string RootGroupName = "RootGroup";
    }
}
