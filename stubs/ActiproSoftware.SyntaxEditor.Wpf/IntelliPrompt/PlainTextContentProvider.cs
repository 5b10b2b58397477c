// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): plain text shown in a
// completion or parameter popup.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    public class PlainTextContentProvider
    {
        public PlainTextContentProvider(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
