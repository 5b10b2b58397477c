// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): loads a language
// definition by its path. The stand-in reads no definition file; the language is named after the
// file.
using System.IO;

namespace ActiproSoftware.Text
{
    public static class SyntaxLanguageLoader
    {
        public static ISyntaxLanguage Load(string path)
        {
            return new SyntaxLanguage(Path.GetFileNameWithoutExtension(path));
        }
    }
}
