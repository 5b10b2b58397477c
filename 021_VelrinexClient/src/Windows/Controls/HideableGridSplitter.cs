using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// A grid splitter that takes the column after it along when it is hidden: while the splitter
    /// is collapsed that column has no width, and when it is shown again the column gets back the
    /// width it had before.
    /// </summary>
    public class HideableGridSplitter : GridSplitter
    {
        private GridLength savedWidth = new GridLength(1, GridUnitType.Auto);

        public HideableGridSplitter()
        {
            IsVisibleChanged += HideableGridSplitterIsVisibleChanged;
        }

        private void HideableGridSplitterIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Parent is not Grid grid)
                return;

            int index = Grid.GetColumn(this) + 1;
            if (index >= grid.ColumnDefinitions.Count)
                return;

            ColumnDefinition column = grid.ColumnDefinitions[index];
            if ((bool)e.NewValue)
            {
                column.Width = savedWidth;
            }
            else
            {
                savedWidth = column.Width;
                column.Width = new GridLength(0);
            }
        }
    }
}
