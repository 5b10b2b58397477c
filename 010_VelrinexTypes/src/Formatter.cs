using System;

namespace Velrinex.Types
{
    public abstract class Formatter
    {
        /// <summary>
        /// Converts Seconds into a TimeSpan formatted string with Hours and Minutes.
        /// </summary>
        /// <param name="Seconds">Seconds to be converted</param>
        /// <returns>TimeSpan string</returns>
        public static string SecondsToTimeSpan(double Seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Seconds);
            string _Seconds = string.Empty;

            // Seconds appear only when non-zero, e.g. 3725 gives "01:02:05" but 3720 gives
            // "01:02".
            if (span.Seconds > 0)
            {
                _Seconds = ":" + span.Seconds.ToString("00");
            }

            // Total hours are used so spans past a day keep counting, e.g. 90000 seconds gives
            // "25:00".
            double Hours = Math.Truncate(span.TotalHours);
            string TimeFormatted = Hours.ToString("00") + ":" + span.Minutes.ToString("00") + _Seconds; ;
            return TimeFormatted;
        }
    }
}
