using System;
using System.Globalization;

namespace Velrinex.Client.Windows.Controls.VelrinexCalendarV2
{
    /// <summary>
    /// Texts of the calendar: the names of the week days in the user's language.
    /// </summary>
    public static class Lng
    {
        public static class Days
        {
            public static string Monday => GetName(DayOfWeek.Monday);
            public static string Tuesday => GetName(DayOfWeek.Tuesday);
            public static string Wednesday => GetName(DayOfWeek.Wednesday);
            public static string Thursday => GetName(DayOfWeek.Thursday);
            public static string Friday => GetName(DayOfWeek.Friday);
            public static string Saturday => GetName(DayOfWeek.Saturday);
            public static string Sunday => GetName(DayOfWeek.Sunday);

            private static string GetName(DayOfWeek day) => CultureInfo.CurrentUICulture.DateTimeFormat.GetDayName(day);
        }
    }
}
