// Stand-in for the WPF control suite's document panel (see DevExpress.Xpf.Docking.v21.2.csproj): a
// WPF content control that carries the tab caption; it docks nothing.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class DocumentPanel : LayoutPanel
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(object), typeof(DocumentPanel));

        /// <summary>Caption shown on the panel's tab.</summary>
        public object Caption
        {
            get => GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }
    }
}
