using System.Globalization;

namespace Velrinex.Dates
{
    /// <summary>
    /// A field value type for a span counted in months and years, given by a year and a month.
    /// </summary>
    public class MonthsAndYears
    {
        public MonthsAndYears()
        {
        }

        public MonthsAndYears(int year, int number)
        {
            Year = year;
            Number = number;
        }

        public int Year { get; }

        /// <summary>The month (1 to 12).</summary>
        public int Number { get; }

        /// <summary>
        /// Month and year as numbers with the current culture's date separator (for example "MM/yyyy"), the display format of such values.
        /// </summary>
        public string GetCultureString()
        {
            return $"MM{CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator}yyyy";
        }
    }
}
