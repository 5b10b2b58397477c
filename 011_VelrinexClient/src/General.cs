namespace Velrinex.Client
{
    /// <summary>
    /// Program-wide start options that App reads while starting: the logging settings, the theme
    /// and whether the main window starts minimized.
    /// </summary>
    public static class General
    {
        public static GeneralSettings Settings { get; } = new GeneralSettings();

        /// <summary>
        /// The application theme, the light one App registers.
        /// </summary>
        public static string ThemeName { get; set; } = "CustomTheme";

        public static bool ShowMinimized { get; set; }

        public class GeneralSettings
        {
            public LoggingSettings Logging { get; } = new LoggingSettings();
        }

        public class LoggingSettings
        {
            /// <summary>
            /// Keeps the log in memory as well (the "memorylog" argument does the same).
            /// </summary>
            public bool UseMemoryAppender { get; set; }
        }
    }
}
