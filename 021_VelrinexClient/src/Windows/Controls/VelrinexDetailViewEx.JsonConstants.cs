namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Top-level keys of a saved detail-view layout that InitForm reads besides the version and
    /// the control list (DetailViewDesignJson.C) and the per-control short keys
    /// (DesignSettingsControlPropertyConstants): the tab caption and the field filter.
    /// </summary>
    public static class JsonConstants
    {
        public const string Caption = "Caption";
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

        /// <summary>
        /// Joins the levels of a data field that reaches into a related object, as nested field
        /// names do (cField.GetParentField splits on it).
        /// </summary>
        private const string DataFieldPathSeparator = "|";
    }
}
