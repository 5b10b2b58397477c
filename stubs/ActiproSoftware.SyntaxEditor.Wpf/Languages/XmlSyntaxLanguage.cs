// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): the XML language.
using ActiproSoftware.Text;

namespace ActiproSoftware.Text.Languages.Xml.Implementation
{
    public class XmlSyntaxLanguage : SyntaxLanguage
    {
        public XmlSyntaxLanguage() : base("Xml")
        {
        }
    }
}
