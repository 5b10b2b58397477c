using System.Globalization;

namespace Velrinex.Dates
{
    /// <summary>
    /// A field value type for one month of a year.
    /// </summary>
    public class Month
    {
        public Month()
        {
        }

        public Month(int year, int number)
        {
            Year = year;
            Number = number;
        }

        public int Year { get; }

        /// <summary>The month (1 to 12).</summary>
        public int Number { get; }

        /// <summary>
        /// The current culture's pattern for a month and its year (for example "MMMM yyyy"), the display format of such values.
        /// </summary>
        public string GetCultureString()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.YearMonthPattern;
        }
    }
}
