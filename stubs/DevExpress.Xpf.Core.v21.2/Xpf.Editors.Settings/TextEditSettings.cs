// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): text editor
// settings: wrapping and input mask.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class TextEditSettings : BaseEditSettings
    {
        public TextWrapping TextWrapping { get; set; }

        public string Mask { get; set; }

        public bool MaskUseAsDisplayFormat { get; set; }

        public bool MaskIgnoreBlank { get; set; }
    }
}
