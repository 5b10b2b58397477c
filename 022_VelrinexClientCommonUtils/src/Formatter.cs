using System.Globalization;

namespace Velrinex.Client.Common.Utils
{
    /// <summary>
    /// Texts of values as the lists show them.
    /// </summary>
    public static class Formatter
    {
        /// <summary>
        /// A number with the group separators and two decimals of the current culture.
        /// </summary>
        public static string Format(decimal number)
        {
            return number.ToString("N2", CultureInfo.CurrentCulture);
        }
    }
}
