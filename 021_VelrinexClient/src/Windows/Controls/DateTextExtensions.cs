using System;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Prepares typed date and time text before it is parsed, and gives a date as the text that
    /// is stored for a date field.
    /// </summary>
    public static class DateTextExtensions
    {
        /// <summary>
        /// Digit-only date input gets its date separators ("010224" becomes "01.02.24", "0102"
        /// becomes "01.02"); any other text is returned as it is.
        /// </summary>
        public static string RemoveDate(this string text)
        {
            return cDefaultMethods.GetDateFromNum(text);
        }

        /// <summary>
        /// Digit-only time input gets its time separator ("0930" and "930" become "09:30" and
        /// "9:30"); any other text is returned as it is.
        /// </summary>
        public static string RemoveTimeExpression(this string text)
        {
            return cDefaultMethods.GetTimeFromNum(text);
        }

        /// <summary>
        /// The date alone, as a date field stores it (the culture's short date).
        /// </summary>
        public static string DateToDBDate(this DateTime date)
        {
            return date.ToShortDateString();
        }
    }
}
