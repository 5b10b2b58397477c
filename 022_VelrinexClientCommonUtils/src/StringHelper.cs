namespace Velrinex.Client.Common.Utils
{
    public static class StringHelper
    {
        /// <summary>
        /// Turns plain text into HTML for a mail body: each line break becomes a &lt;br /&gt;.
        /// </summary>
        public static string ParseToHtml(string text)
        {
            return text.Replace("\r\n", "<br />").Replace("\n", "<br />");
        }

        /// <summary>
        /// The text in title case for the current culture: "order date" gives "Order Date".
        /// </summary>
        public static string ToTitle(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text);
        }
    }
}
