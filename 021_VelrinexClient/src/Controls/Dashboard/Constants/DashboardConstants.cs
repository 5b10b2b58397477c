using Velrinex.Client.Common.ServerConnector.Cache;

namespace Velrinex.Client.Controls.Dashboard
{
    /// <summary>
    /// Where the dashboard variables are stored and cached. Named like the tile table beside it
    /// (DSISYS_Tiles).
    /// </summary>
    public static class DashboardConstants
    {
        /// <summary>
        /// Database object the variables belong to when no other is given (the default of every
        /// variable lookup in DashboardVariableModel).
        /// </summary>
        public const string DashboardStructureDBObjectGuid = "a0f73188-867f-40f2-86c0-6a288780b52d";

        /// <summary>
        /// Table of the stored dashboard variables.
        /// </summary>
        public const string DashboardTypeValue = "DSISYS_Variables";

        /// <summary>
        /// Cache group of the variables (the cache manager's key of the variable list); below it one
        /// dictionary per database object GUID, keyed by variable name.
        /// </summary>
        public const string DashboardCacheValue = CacheManager.Variables;
    }

    /// <summary>
    /// Columns of the variable table (DashboardConstants.DashboardTypeValue).
    /// </summary>
    public static class DashboardDataSetConstants
    {
        /// <summary>
        /// The variable's name.
        /// </summary>
        public const string FieldName = "NAME";

        /// <summary>
        /// GUID of the database object the variable belongs to.
        /// </summary>
        public const string FieldDatabaseObject = "DATABASEOBJECT";

        /// <summary>
        /// The same GUID, written into the table's object column on insert.
        /// </summary>
        public const string FieldDBObject = "DBOBJECT";

        /// <summary>
        /// Deleted flag; only rows holding <see cref="NotDeletedValue"/> are read.
        /// </summary>
        public const string FieldDeleted = "DELETED";

        /// <summary>
        /// The variable model serialized as JSON.
        /// </summary>
        public const string FieldCacheValue = "CACHEVALUE";

        public const bool NotDeletedValue = false;
    }

    /// <summary>
    /// Where the dashboards are stored: the setting object that holds one row per dashboard (its
    /// rows carry Category "Dashboard") and the key of the row's JSON value. The user's default
    /// dashboard is the same object's design setting under that key.
    /// </summary>
    public static class SettingKeyName
    {
        public const string DashboardName = "Dashboard";

        public const string DashboardJson = "DashboardJson";
    }

    /// <summary>
    /// Message texts of the dashboard variables (Properties/Resources.resx of the controls).
    /// </summary>
    internal static class DashboardTexts
    {
        internal static string EmptyVariableName => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("DashboardVariable_EmptyName");

        /// <summary>
        /// {0}: the variable's name.
        /// </summary>
        internal static string OverwriteVariable => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("DashboardVariable_ConfirmOverwrite");

        /// <summary>
        /// Put before a tile's caption where the caption is shown.
        /// </summary>
        internal static string TextLblEnterDashboardName => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_EnterNameLabel");

        internal static string TextTitleEnterDashboardName => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_EnterNameTitle");

        /// <summary>
        /// {0}: the dashboard's name.
        /// </summary>
        internal static string TextMsgOverwriteDashboard => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_ConfirmOverwrite");

        internal static string TextMsgDashboardNotSaved => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_NotSaved");

        internal static string TimeRangeNoRefresh => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_TimeRangeNoRefresh");

        internal static string TimeRangeAllTime => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_TimeRangeAllTime");

        internal static string TimeRangeLastYear => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_TimeRangeLastYear");

        internal static string TimeRangeLastMonth => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_TimeRangeLastMonth");

        internal static string CornerRoundingNone => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_CornerRoundingNone");

        internal static string CornerRoundingNormal => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_CornerRoundingNormal");

        internal static string CornerRoundingHigh => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_CornerRoundingHigh");

        internal static string DisplayedCaptionPrefix => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("DashboardTile_DisplayedCaptionPrefix");

        /// <summary>
        /// Put before a tile's action script when it runs.
        /// </summary>
        internal static string ActionScriptPrefix => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("DashboardTile_ActionScriptPrefix");

        /// <summary>
        /// {0}: the tile's name and the error.
        /// </summary>
        internal static string ErrorWhileExecutingActionScript => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("DashboardTile_ActionScriptError");

        /// <summary>
        /// {0}: the tile's caption and the error of its KPI script.
        /// </summary>
        internal static string KpiScriptError => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("DashboardTile_KpiScriptError");

        /// <summary>
        /// Caption of a new expression field.
        /// </summary>
        internal static string DefaultExpressionFieldCaption => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_DefaultExpressionFieldCaption");

        internal static string ExpressionFieldNameMissing => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_ExpressionFieldNameMissing");

        /// <summary>
        /// {0}: the name of the expression field.
        /// </summary>
        internal static string ExpressionFieldOverwrite => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Dashboard_ExpressionFieldOverwrite");

        /// <summary>
        /// Header of the tab with a tile's additional settings.
        /// </summary>
        internal static string AdditionalSettingsHeader => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("DashboardTile_AdditionalSettingsHeader");
    }

    /// <summary>
    /// Display texts of the three checkbox variable states (CheckboxVariableWrapper).
    /// </summary>
    public static class Constants
    {
        public const string CHECKBOX_INPUT_Y_CASE = "Yes";
        public const string CHECKBOX_INPUT_N_CASE = "No";
        public const string CHECKBOX_INPUT_A_CASE = "All";
    }

    /// <summary>
    /// Display names of the filter criteria (CriteriaWrapper; Properties/Resources.resx of the controls).
    /// </summary>
    internal static class CriteriaTexts
    {
        internal static string Greater => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_Greater");

        internal static string Less => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_Less");

        internal static string GreaterOrEqual => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_GreaterOrEqual");

        internal static string LessOrEqual => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_LessOrEqual");

        internal static string BeginsWith => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_BeginsWith");

        internal static string Between => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_Between");

        internal static string Contains => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_Contains");

        internal static string ContainsText => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_ContainsText");

        internal static string ContainsWord => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_ContainsWord");

        internal static string EndsWith => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_EndsWith");

        internal static string EqualsCaseSensitive => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_EqualsCaseSensitive");

        internal static string FullText => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_FullText");

        internal static string In => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_In");

        internal static string IsEmpty => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_IsEmpty");

        internal static string IsNotEmpty => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_IsNotEmpty");

        internal static string NotBeginsWith => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_NotBeginsWith");

        internal static string NotContains => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_NotContains");

        internal static string NotContainsText => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_NotContainsText");

        internal static string NotContainsWord => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_NotContainsWord");

        internal static string NotEndsWith => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_NotEndsWith");

        internal static string NotIn => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_NotIn");

        internal static string Unequal => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_Unequal");

        internal static string EqualsText => Velrinex.Client.Windows.Controls.Properties.Resources.ResourceManager.GetString("Criteria_EqualsText");
    }
}
