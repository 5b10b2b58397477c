// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the JSON language.
using ActiproSoftware.Text;

namespace ActiproSoftware.Text.Languages.JavaScript.Implementation
{
    public class JsonSyntaxLanguage : SyntaxLanguage
    {
        public JsonSyntaxLanguage() : base("Json")
        {
        }
    }
}
