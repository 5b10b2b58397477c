using System.Windows.Controls;
using System.Windows.Documents;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The rich text box of a long text field: its document as plain text as well.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        /// <summary>
        /// The plain text of the document.
        /// </summary>
        public string Text => new TextRange(Document.ContentStart, Document.ContentEnd).Text;
    }
}
