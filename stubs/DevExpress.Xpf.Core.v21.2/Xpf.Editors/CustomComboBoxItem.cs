// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): an item of a combo box
// editor shown with one text and standing for another value.
namespace DevExpress.Xpf.Editors
{
    public class CustomComboBoxItem
    {
        public object DisplayValue { get; set; }

        public object EditValue { get; set; }
    }
}
