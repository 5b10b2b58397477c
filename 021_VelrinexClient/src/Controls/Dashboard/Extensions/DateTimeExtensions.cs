using System;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    /// <summary>
    /// Calendar boundaries for date filters; every result keeps the Kind of a DateTime built from
    /// year, month and day, which is Unspecified.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Returns the last day of the month of the given date
        /// </summary>
        /// <param name="dt"></param>
        /// <returns>last day of the month</returns>
        public static DateTime EndOfMonth(this DateTime dt)
        {
            // Subtracting one tick from the next month's first day gives the last instant of the
            // last day, so a filter using it as an upper bound keeps all times of that day.
            DateTime firstDay = dt.StartOfMonth();
            return firstDay.AddMonths(1).AddTicks(-1);
        }

        /// <summary>
        /// Returns the end of the week after the given date, startOfWeek defines when the week shoud start (e.g. Monday)
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startOfWeek"></param>
        /// <returns>The end of the next week as a DateTime</returns>
        public static DateTime EndOfNextWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            DateTime sow = dt.EndOfWeek(startOfWeek);

            // Adding seven days keeps the 23:59:59 time, and stepping a whole week cannot change
            // the weekday.
            return sow.AddDays(7);
        }

        /// <summary>
        /// Returns the end of the week before the given date, startOfWeek defines when the week shoud start (e.g. Monday)
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startOfWeek"></param>
        /// <returns>The end of the previous week as a DateTime</returns>
        public static DateTime EndOfPreviousWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            DateTime sow = dt.EndOfWeek(startOfWeek);

            return sow.AddDays(-7);
        }

        /// <summary>
        /// Get End of Tomorrow as date
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime EndOfTomorrow(this DateTime dt)
        {
            DateTime d = dt.AddDays(1);
            // The seventh argument is milliseconds, so this is 23:59:59.059, leaving later ticks
            // of the day past the bound.
            return new DateTime(d.Year, d.Month, d.Day, 23, 59, 59, 59);
        }

        /// <summary>
        /// Retrieves the end of the week for a date given a specifed start of week DayOfWeek
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startOfWeek"></param>
        /// <returns></returns>
        public static DateTime EndOfWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            DateTime sow = dt.StartOfWeek(startOfWeek);
            // Six days after the week's first day is its last day; with Monday start, Wednesday
            // 2024-05-15 gives Sunday 2024-05-19.
            DateTime eow = sow.AddDays(6d);

            return new DateTime(eow.Year, eow.Month, eow.Day, 23, 59, 59, 59);
        }

        /// <summary>
        /// Takes a date and gives back an instance set to the end of its year.
        /// </summary>
        public static DateTime EndOfYear(this DateTime dt)
        {
            // Subtracting one tick from next 1 January gives the last instant of 31 December.
            return dt.StartOfYear().AddYears(1).AddTicks(-1);
        }

        /// <summary>
        /// Get end of Yesterday as date
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime EndOfYesterday(this DateTime dt)
        {
            DateTime d = dt.AddDays(-1);
            return new DateTime(d.Year, d.Month, d.Day, 23, 59, 59, 59);
        }

        /// <summary>
        /// Returns the first day of the quarter of the given date (1 January, 1 April, 1 July or
        /// 1 October).
        /// </summary>
        public static DateTime StartOfQuarter(this DateTime dt)
        {
            return new DateTime(dt.Year, (dt.Month - 1) / 3 * 3 + 1, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Returns the last instant of the quarter of the given date, like EndOfMonth.
        /// </summary>
        public static DateTime EndOfQuarter(this DateTime dt)
        {
            return dt.StartOfQuarter().AddMonths(2).EndOfMonth();
        }

        /// <summary>
        /// Gets the start of the month from a datetime instance.
        /// </summary>
        /// <param name="dt">DateTime date.</param>
        /// <returns>DateTime.</returns>
        public static DateTime StartOfMonth(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Gets the Datetime of the start of the next month given a DateTime object.  
        /// </summary>
        /// <param name="dt">DateTime date.</param>
        /// <returns>DateTime.</returns>
        public static DateTime StartOfNextMonth(this DateTime dt)
        {
            // AddMonths clamps the day to the target month's length, so 31 January still lands in
            // February before the day is reset to 1.
            DateTime soPreviousMonth = dt.AddMonths(1);

            return new DateTime(soPreviousMonth.Year, soPreviousMonth.Month, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Calculates the start of the next week for the given date, based on the supplied startOfWeek instance.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startOfWeek"></param>
        /// <returns></returns>
        public static DateTime StartOfNextWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            DateTime sow = dt.StartOfWeek(startOfWeek);

            return sow.AddDays(7);
        }

        /// <summary>
        /// Gets the DateTime of the start of the next year for the specified DateTime instance
        /// </summary>
        public static DateTime StartOfNextYear(this DateTime dt)
        {
            return new DateTime(dt.Year + 1, 1, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Gets the Datetime of the start of the previous month given a DateTime object.  
        /// </summary>
        /// <param name="dt">DateTime date.</param>
        /// <returns>DateTime.</returns>
        public static DateTime StartOfPreviousMonth(this DateTime dt)
        {
            // Starting from day 1 means AddMonths never needs to clamp the day, and it already
            // moves January back into December of the previous year.
            DateTime soPreviousMonth = dt.StartOfMonth().AddMonths(-1);

            // For any month but January the computed value is returned as is; January falls
            // through and builds 1 December of the prior year directly, giving the same date.
            if (soPreviousMonth.Month != 12)
            {
                return soPreviousMonth;
            }

            return new DateTime(dt.Year - 1, 12, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Calculates the start of the previous week for the given date, based on the supplied startOfWeek instance.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startOfWeek"></param>
        /// <returns></returns>
        public static DateTime StartOfPreviousWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            DateTime sow = dt.StartOfWeek(startOfWeek);

            return sow.AddDays(-7);
        }

        /// <summary>
        /// Gets the DateTime of the start of the previous year for the specified DateTime instance
        /// </summary>
        public static DateTime StartOfPreviousYear(this DateTime dt)
        {
            return new DateTime(dt.Year - 1, 1, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Get Start of Today as date
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime StartOfToday(this DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
        }

        /// <summary>
        /// Get Start of Tomorrow as date
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime StartOfTomorrow(this DateTime dt)
        {
            DateTime d = dt.AddDays(1);
            return new DateTime(d.Year, d.Month, d.Day, 0, 0, 0, 0);
        }

        /// <summary>
        /// Determines the start of the week for a given date based on a specified start of week instance.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startOfWeek"></param>
        /// <returns></returns>
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek = DayOfWeek.Monday)
        {
            // The difference ranges from -6 to 6; a negative value means the week's first weekday
            // falls later in the numbering than the date's weekday, so the start lies in the
            // previous calendar week.
            int diff = (int)dt.DayOfWeek - (int)startOfWeek;

            while (true)
            {
                if (diff < 0)
                {
                    // One addition of seven is always enough to make the difference 0 to 6, since
                    // it starts no lower than -6.
                    diff += 7;
                    continue;
                }
                else
                {
                    // With Monday start, Sunday gives 0 - 1 = -1, raised to 6, so the date moves
                    // back six days to the preceding Monday.
                    dt = dt.AddDays(-1 * diff).Date;
                    break;
                }
            }

            return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
        }

        /// <summary>
        /// Gets the DateTime of the start of the year that the specified DateTime is within. For example if the year passed is 1996 it would
        /// return a datetime representing 1996-01-01 00:00:00.00
        /// </summary>
        public static DateTime StartOfYear(this DateTime dt)
        {
            return new DateTime(dt.Year, 1, 1, 0, 0, 0, 0);
        }

        /// <summary>
        /// Get Start of Yesterday as date
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime StartOfYesterday(this DateTime dt)
        {
            // AddDays works on the full date, so the first of a month or year rolls back into the
            // previous month or year correctly.
            DateTime d = dt.AddDays(-1);
            return new DateTime(d.Year, d.Month, d.Day, 0, 0, 0, 0);

        }
    }
}
