/*
 * Polls the window's visual tree every 100 ms until a set of grids can be found, then moves two
 * grids into two host grids, collapses the grid they came from and lets tab header controls take
 * mouse input inside the window chrome. The whole tree is searched again on each attempt, and
 * nothing is changed until all four grids are found.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client;

public partial class MainWindowV2 : Window, IMainWindowV2
{
    /// <summary>
    /// The only way out of the loop is success, so if the grids never appear this task keeps
    /// retrying.
    /// </summary>
    private async Task ExecuteAfterShow()
    {
        this.LogDebug("ExecuteAfterShow started", null, "MainWindowV2");
        while (true)
        {
            var grid1 = this.EnumerateVisualTreeDownwards().OfType<Grid>().Where(PredicateCache.Instance.IsGridPartOne).FirstOrDefault();
            if (grid1 != null)
            {
                // grid2 and grid3 are searched only below grid1, while grid4 and grid5 are
                // searched across the whole window.
                var grid2 = grid1.EnumerateVisualTreeDownwards().OfType<Grid>().Where(PredicateCache.Instance.IsGridPartTwo).FirstOrDefault();
                var grid3 = grid1.EnumerateVisualTreeDownwards().OfType<Grid>().Where(PredicateCache.Instance.IsGridPartThree).FirstOrDefault();
                var grid4 = this.EnumerateVisualTreeDownwards().OfType<Grid>().Where(PredicateCache.Instance.IsGridPartFive).FirstOrDefault();
                var grid5 = this.EnumerateVisualTreeDownwards().OfType<Grid>().Where(PredicateCache.Instance.IsGridPartSix).FirstOrDefault();

                // If either grid is missing, both are replaced by whole-window searches, so the
                // pair always comes from the same lookup.
                if (grid2 == null || grid3 == null)
                {
                    grid2 = this.EnumerateVisualTreeDownwards().OfType<Grid>().Where(PredicateCache.Instance.IsGridPartSeven).FirstOrDefault();
                    grid3 = this.EnumerateVisualTreeDownwards().OfType<Grid>().Where(PredicateCache.Instance.IsGridPartEight).FirstOrDefault();
                }

                if (grid4 != null && grid5 != null && grid2 != null && grid3 != null)
                {
                    // grid2 and grid3 are detached before being added, because a WPF element can
                    // have only one parent and adding it elsewhere first would throw.
                    grid4.Children.Clear();
                    grid5.Children.Clear();
                    grid2.RemoveFromParent();
                    grid3.RemoveFromParent();
                    grid3.Margin = new Thickness(5d, 4d, 0d, 0d);
                    grid4.Children.Add(grid2);
                    grid5.Children.Add(grid3);
                    // A height of zero hides grid1 while leaving it in the tree.
                    grid1.Height = 0d;

                    TabHeadersPanel? tabHeadersPanel = this.EnumerateVisualTreeDownwards().OfType<TabHeadersPanel>().FirstOrDefault();
                    if (tabHeadersPanel != null)
                    {
                        // Elements inside the chrome caption area get no mouse input unless this
                        // flag is set.
                        WindowChrome.SetIsHitTestVisibleInChrome(tabHeadersPanel, true);
                    }
                    var tabHeaderControlBoxControl = this.EnumerateVisualTreeDownwards().OfType<TabHeaderControlBoxControl>().ToList();
                    foreach (var item in tabHeaderControlBoxControl)
                    {
                        WindowChrome.SetIsHitTestVisibleInChrome(item, true);
                    }

                    // Only direct children of grid3 are checked.
                    var textBlock = grid3.Children.OfType<TextBlock>().Where(PredicateCache.Instance.IsTextPartOne).FirstOrDefault();
                    if (textBlock != null)
                        textBlock.Visibility = Visibility.Visible;

                    this.LogDebug("ExecuteAfterShow done", null, "MainWindowV2");
                    return;
                }
            }

            this.LogDebug("ExecuteAfterShow retry", null, "MainWindowV2");
            // Awaiting the delay hands control back to the dispatcher between attempts.
            await Task.Delay(100);
        }
    }
}
