// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the root group of a
// form layout. In customization mode the user rearranges the items; AvailableItems holds the items
// taken out of the layout (they are not shown).
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutControl : LayoutGroup
    {
        public static readonly DependencyProperty IsCustomizationProperty = DependencyProperty.Register(
            nameof(IsCustomization), typeof(bool), typeof(LayoutControl), new PropertyMetadata(false));

        public bool IsCustomization
        {
            get { return (bool)GetValue(IsCustomizationProperty); }
            set { SetValue(IsCustomizationProperty, value); }
        }

        public ObservableCollection<FrameworkElement> AvailableItems { get; } = new ObservableCollection<FrameworkElement>();
    }
}
