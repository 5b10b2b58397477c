namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Fixed texts of the date and time fields: formats, the date shortcut words the date box
    /// accepts, the input pattern and the log texts of a failed parse.
    /// </summary>
    public static class FieldTextInfo
    {
        /// <summary>
        /// Theme name given to the date popup's calendar.
        /// </summary>
        public const string CALENDAR_THEME_NAME = "CalendarTheme";

        /// <summary>
        /// Stands between the date and the time when both are shown in one text.
        /// </summary>
        public const string DATE_TIME_SEPARATOR = " ";

        /// <summary>
        /// Hours and minutes, each two digits, without seconds (arguments: hour, minute).
        /// </summary>
        public const string TIME_FORMAT_NONE_SECONDS = "{0:00}:{1:00}";

        /// <summary>
        /// Minutes added to an hour typed alone.
        /// </summary>
        public const string DEFAULT_MINUTES = "00";

        /// <summary>
        /// Input made of digits only, which is given its delimiters before it is parsed.
        /// </summary>
        public const string DIGITS_ONLY_PATTERN = "^[0-9]+$";

        public const string DATE_SHORTCUT_TODAY = "heute";
        public const string DATE_SHORTCUT_YESTERDAY = "gestern";
        public const string DATE_SHORTCUT_TOMORROW = "morgen";
        public const string DATE_SHORTCUT_DAY_AFTER_TOMORROW = "übermorgen";
        public const string DATE_SHORTCUT_DAY_BEFORE_YESTERDAY = "vorgestern";
        public const string DATE_SHORTCUT_NOW = "jetzt";

        /// <summary>
        /// Every letter that occurs in a shortcut word; text with none of them is read as a date.
        /// </summary>
        public static readonly string DATE_SHORTCUT_CHARS = DATE_SHORTCUT_TODAY + DATE_SHORTCUT_YESTERDAY
            + DATE_SHORTCUT_TOMORROW + DATE_SHORTCUT_DAY_AFTER_TOMORROW + DATE_SHORTCUT_DAY_BEFORE_YESTERDAY
            + DATE_SHORTCUT_NOW;

        public const string PARSE_ERROR_MESSAGE = "The date or time input could not be parsed.";
        public const string PARSE_ERROR_DETAILS = "date/time input";
    }
}
