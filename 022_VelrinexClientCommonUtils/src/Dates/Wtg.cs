using System.Globalization;

namespace Velrinex.Dates
{
    /// <summary>
    /// A field value type given by a year and a number within the year (Wtg).
    /// </summary>
    public class Wtg
    {
        public Wtg()
        {
        }

        public Wtg(int year, int number)
        {
            Year = year;
            Number = number;
        }

        public int Year { get; }

        /// <summary>The number within the year.</summary>
        public int Number { get; }

        /// <summary>
        /// The current culture's short date pattern, the display format of such values.
        /// </summary>
        public string GetCultureString()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }
    }
}
