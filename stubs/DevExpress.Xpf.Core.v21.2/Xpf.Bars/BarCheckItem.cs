// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a menu item that can be
// checked.
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            nameof(IsChecked), typeof(bool?), typeof(BarCheckItem), new PropertyMetadata(false));

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
