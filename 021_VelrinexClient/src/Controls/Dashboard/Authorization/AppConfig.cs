namespace Velrinex.Client.Controls.Dashboard.Authorization {

    /// <summary>
    /// The switches that show or hide the dashboard's and desktop's design actions (the
    /// authorization classes beside this file read them). Every action is shown until the
    /// application's configuration turns its switch off.
    /// </summary>
    public static class AppConfig {

        public static bool NEW_FILTER_VISIBLE = true;

        public static bool NEW_VARIABLE_VISIBLE = true;

        public static bool DESKTOP_EXTENSION_VISIBLE = true;

        public static bool NEW_DESKTOP_EXTENSION_VISIBLE = true;

        public static bool DESIGN_DETAILVIEW_VISIBLE = true;

        public static bool DESIGN_LIST_VISIBLE = true;

        public static bool MAKE_DETAILVIEW_ACCEPTED_VISIBLE = true;

        public static bool EXPORT_TO_EXCEL_VISIBLE = true;

        public static bool PRINT_DESIGN_VISIBLE = true;

        public static bool SELECT_DESIGN_VISIBLE = true;
    }
}
