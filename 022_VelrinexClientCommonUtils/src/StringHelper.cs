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
    }
}
