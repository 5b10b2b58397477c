namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The names of the tab forms a detail view can show beside its record (VelrinexDetailViewEx.SettingTypes).
    /// </summary>
    public static class MainForm
    {
        public const string CHRONIK = "Chronik";
        public const string DESIGN = "Design";
        public const string LUA = "Lua";
        public const string PIVOTDESIGN = "PivotDesign";
    }

    /// <summary>
    /// The categories of a view's settings (the Tag of a DatabaseObjectContainerSettingType).
    /// </summary>
    public static class SettingsConstants
    {
        public const string OBJECTDESIGN = "ObjectDesign";
        public const string DESIGN = "Design";
        public const string LUA = "Lua";
        public const string COMPLEXVIEWDESIGN = "ComplexViewDesign";
    }
}
