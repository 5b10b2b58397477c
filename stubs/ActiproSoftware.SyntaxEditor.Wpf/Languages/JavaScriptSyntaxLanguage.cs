// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the JavaScript
// language.
using ActiproSoftware.Text;

namespace ActiproSoftware.Text.Languages.JavaScript.Implementation
{
    public class JavaScriptSyntaxLanguage : SyntaxLanguage
    {
        public JavaScriptSyntaxLanguage() : base("JavaScript")
        {
        }
    }
}
