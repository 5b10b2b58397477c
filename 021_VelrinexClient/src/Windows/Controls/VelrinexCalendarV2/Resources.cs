namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2
{
    /// <summary>
    /// The texts of the calendar's views and groupings (Resources.resx beside this file).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Velrinex.Client.Windows.Controls.VelrinexCalendarV2.Resources", typeof(Resources).Assembly);

        internal static string GroupType_Date => ResourceManager.GetString("GroupType_Date");
        internal static string GroupType_None => ResourceManager.GetString("GroupType_None");
        internal static string GroupType_Resource => ResourceManager.GetString("GroupType_Resource");
        internal static string View_Day => ResourceManager.GetString("View_Day");
        internal static string View_Gantt => ResourceManager.GetString("View_Gantt");
        internal static string View_Month => ResourceManager.GetString("View_Month");
        internal static string View_Timeline => ResourceManager.GetString("View_Timeline");
        internal static string View_Week => ResourceManager.GetString("View_Week");
        internal static string TabCaption => ResourceManager.GetString("TabCaption");
        internal static string View_WorkWeek => ResourceManager.GetString("View_WorkWeek");
    }
}
