// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the old and new value
// of an editor.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}
