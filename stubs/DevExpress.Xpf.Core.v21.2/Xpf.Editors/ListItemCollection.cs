// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the items a list editor
// (ComboBoxEdit) holds itself when no ItemsSource is set. BeginUpdate/EndUpdate bracket a batch of
// changes; the list counts the open batches.
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Editors
{
    public class ListItemCollection : ObservableCollection<object>
    {
        private int updateCount;

        /// <summary>Whether a batch of changes is open.</summary>
        public bool IsUpdating => updateCount > 0;

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0)
                updateCount--;
        }
    }
}
