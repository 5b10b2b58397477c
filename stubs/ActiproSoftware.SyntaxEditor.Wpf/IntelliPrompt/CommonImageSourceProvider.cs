// Stand-in for the syntax editor (see ActiproSoftware.SyntaxEditor.Wpf.csproj): names one of the
// standard completion icons; the stand-in draws no icon.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    public class CommonImageSourceProvider
    {
        public CommonImageSourceProvider(CommonImageKind kind)
        {
            Kind = kind;
        }

        public CommonImageKind Kind { get; }
    }
}
