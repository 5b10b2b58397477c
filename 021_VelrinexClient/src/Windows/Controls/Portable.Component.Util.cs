using System.Net;
using System.Windows.Controls;
using Velrinex.Client.Common.Localization;

namespace Portable.Component
{
    /// <summary>
    /// Puts texts into the input dialogs: message texts looked up by their id, captions and
    /// button texts.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// The client's text for a message id (e.g. "MSG0191"); the id itself when the client
        /// resources hold no such text.
        /// </summary>
        public static string GetTranslation(string messageId)
        {
            return ClientResources.ResourceManager.GetString(messageId) ?? messageId;
        }

        /// <summary>
        /// Shows the text in the text block; a missing text block is left alone.
        /// </summary>
        public static void GetUITextData(string text, TextBlock textBlock)
        {
            if (textBlock == null)
                return;
            textBlock.Text = text;
        }

        /// <summary>
        /// Gives the button its caption in the user's language.
        /// </summary>
        public static void SetLanguage(Velrinex.Client.Windows.Controls.VelrinexButton button, string text)
        {
            button.Content = text;
        }

        /// <summary>
        /// Turns HTML entities in the text (&amp;amp;, &amp;lt; ...) back into their characters.
        /// </summary>
        public static string ReplaceHTMLEntities(string text)
        {
            return WebUtility.HtmlDecode(text);
        }
    }
}
