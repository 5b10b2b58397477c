// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column edited as text,
// through a mask and a display format.
using System.Globalization;
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class TextEditSettings : BaseEditSettings
    {
        public string Mask { get; set; }

        public CultureInfo MaskCulture { get; set; }

        public bool MaskUseAsDisplayFormat { get; set; }

        public bool MaskIgnoreBlank { get; set; }

        public TextWrapping TextWrapping { get; set; }
    }
}
