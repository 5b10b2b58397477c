using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls {
  /// <summary>
  /// Interaktionslogik für VelrinexDesktop.xaml
  /// </summary>
  public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer {
    /// <summary>
    /// Find an open tab by its name and optionally bring it to the front
    /// </summary>
    /// <param name="name">Name of tab</param>
    /// <param name="bBringToFront">Focus the found item?</param>
    /// <returns>True if a tab with this name was found</returns>
    async Task<bool> ExtendedRotateTabs(string name, bool bBringToFront)
    {
      // Tabs are scanned in GridDesktop order and the first match wins, so with duplicate headers
      // only the earliest tab is used. Returns false when no tab matches.
      foreach (var grid in GridDesktop.Items.OfType<VelrinexGrid>())
      {
        var menu = Content as DesktopMenu;  //Check if a menu is currently shown
        if (menu != null)
        {
          if (grid.Header != name)
            continue;

          // While a menu is shown, a tab with the right header but a different Shared value is
          // skipped and the search goes on.
          if (menu.Shared != grid.Shared)
            continue;

          if (bBringToFront)
          {
            RotateTabs(grid);  //Focus item
            await AddRemoveSplitTab(grid, false);
          }

          // In the menu case no breadcrumb entry is added, even when the tab was brought to the
          // front.
          return true;
        }

        if (grid.Header != name)
          continue;

        if (!bBringToFront)
          return true;

        RotateTabs(grid);    //Focus item
        await AddRemoveSplitTab(grid, false);

        var tagName = DesktopName;
        // The breadcrumb entry is only added when DesktopName is set.
        if (tagName != null)
        {
          var tvm = new Client.Windows.ControlsV2.BreadCrumb.ViewModel.TagViewModel();      //Add to recents breadcrumb
          tvm.Menu = currentMenu;
          tvm.Caption = tagName;
          BreadCrumb.TagList.Add(tvm);
        }

        return true;
      }

      return false;
    }
  }
}
