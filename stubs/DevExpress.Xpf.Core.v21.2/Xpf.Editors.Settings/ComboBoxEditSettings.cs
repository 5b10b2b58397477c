// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column edited with a
// combo box of the items ItemsSource holds, showing DisplayMember and storing ValueMember.
using System.Collections;

namespace DevExpress.Xpf.Editors.Settings
{
    public class ComboBoxEditSettings : BaseEditSettings
    {
        public IEnumerable ItemsSource { get; set; }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }
    }
}
