using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop
    {
        /// <summary>
        /// True while the desktop's search bar (the V2 search box panel) is shown.
        /// </summary>
        private bool IsFilterBarVisible => StackPanelSearchBoxV2.Visibility == Visibility.Visible;

        /// <summary>
        /// The quick search of the desktop's search boxes (TextBoxSearch_TextChanged): the list
        /// shown on the desktop reads its records again with its current filter and the typed
        /// text as quick-search text. The callers pass false when the text already ends with '*'
        /// or Control is held, true otherwise: then a '*' is put after the text, so that the text
        /// is searched as the start of a value. Nothing happens while no list is shown.
        /// </summary>
        private async Task MakeDoSearch(TextBox textbox, bool appendWildcard)
        {
            VelrinexGrid grid = ActiveGrid;
            if (grid == null)
                return;

            string filterText = appendWildcard ? textbox.Text + "*" : textbox.Text;
            await grid.ApplyFilterAsync(grid.CurrentFilter, filterText, false, false);
        }
    }
}
