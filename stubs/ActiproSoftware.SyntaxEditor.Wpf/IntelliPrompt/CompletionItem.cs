// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): one entry of a
// completion list.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>
    /// Holds one completion entry's text, icon provider and optional description, all fixed when it
    /// is constructed.
    /// </summary>
    public class CompletionItem
    {
        public CompletionItem(string text, CommonImageSourceProvider imageSourceProvider, PlainTextContentProvider descriptionProvider = null)
        {
            Text = text;
            ImageSourceProvider = imageSourceProvider;
            DescriptionProvider = descriptionProvider;
        }

        public string Text { get; }

        public CommonImageSourceProvider ImageSourceProvider { get; }

        public PlainTextContentProvider DescriptionProvider { get; }
    }
}
