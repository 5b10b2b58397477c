// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the text of a
// document at one moment.
namespace ActiproSoftware.Text
{
    public interface ITextSnapshot
    {
        string Text { get; }

        string GetSubstring(int offset, int length);

        string GetWordText(int offset);
    }
}
