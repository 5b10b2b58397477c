// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): a language known by
// its key only.
namespace ActiproSoftware.Text
{
    public class SyntaxLanguage : ISyntaxLanguage
    {
        public SyntaxLanguage(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
