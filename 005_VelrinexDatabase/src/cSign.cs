using System.Globalization;

namespace Velrinex.Database
{
    /// <summary>
    /// Reserved signs used when raw input is turned into field values and qualifiers.
    /// </summary>
    public static class cSign
    {
        public static class cProcessing
        {
            public static class cReserved
            {
                public static class cModul
                {
                    /// <summary>
                    /// Separator between day, month and year, as the current culture writes dates.
                    /// </summary>
                    public static string strDate => CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;

                    /// <summary>
                    /// Separator between hours and minutes, as the current culture writes times.
                    /// </summary>
                    public static string strTime => CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;

                    public static string strEmpty => string.Empty;
                }
            }
        }
    }
}
