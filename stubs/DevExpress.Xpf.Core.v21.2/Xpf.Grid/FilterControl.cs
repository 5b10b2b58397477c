// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the filter editor a grid
// can show. It keeps nothing of its own and raises SaveFilterClick only when asked to.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class FilterControl : Control
    {
        /// <summary>Raised when the user asks to save the filter being edited.</summary>
        public event RoutedEventHandler SaveFilterClick;

        /// <summary>Raises SaveFilterClick, as the editor's save button does.</summary>
        public void RaiseSaveFilterClick()
        {
            SaveFilterClick?.Invoke(this, new RoutedEventArgs());
        }
    }
}
