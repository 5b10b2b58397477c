// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): a language the
// editor's document is set to. The stand-in colours nothing; a language only carries its key.
namespace ActiproSoftware.Text
{
    public interface ISyntaxLanguage
    {
        string Key { get; }
    }
}
