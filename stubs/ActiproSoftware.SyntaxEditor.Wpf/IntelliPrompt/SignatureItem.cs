// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): one signature of a
// parameter popup.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    public class SignatureItem
    {
        public SignatureItem(PlainTextContentProvider contentProvider)
        {
            ContentProvider = contentProvider;
        }

        public PlainTextContentProvider ContentProvider { get; }
    }
}
