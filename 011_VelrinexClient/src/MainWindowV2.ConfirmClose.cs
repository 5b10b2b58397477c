using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.ChangeClientSettings;
using Velrinex.Client.Common.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Xpf.Docking;
using System.Windows;

namespace Velrinex.Client {
  /// <summary>
  /// Interaction logic for MainWindowV2.xaml
  /// </summary>
  public partial class MainWindowV2 : IMainWindowV2 {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2007:Consider calling ConfigureAwait on the awaited task", Justification = "<Pending>")]
    public async Task ChangeClientSettings() {
      this.GridSettings.Visibility = Visibility.Collapsed;
      this.IsEnabled = true;
      var changeClientSettings = new ChangeClientSettings(this.Connector, this.ActiveDesktop);
      await changeClientSettings.LoadData();
      this.DesktopSettingsContentPresenter.Content = changeClientSettings;
      this.SetSettingsPanelVisible(true);
    }

    /// <summary>
    /// Asks the user whether all open tabs should be closed and checks whether the open detail views allow closing.
    /// </summary>
    private async Task<bool> ConfirmCloseAsync() {
      var closeAll = true;
      if (this.dockControl == null) {
        return true;
      }

      // Two dock items are always counted as fixed, so the prompt only appears from a third item
      // onward. The remainder is the number of extra tabs shown in the question, e.g. five items
      // report three tabs.
      if (this.dockControl.Items.Count > 2) {
        var message = string.Format(Properties.Resources.QuestionCloseOpenTabs, this.dockControl.Items.Count - 2);
        closeAll = MessageBoxPresenter.Show(message, DialogButtons.YesNo, null, MessageBoxImage.None, null, null, null, null, null, false) == MessageBoxResult.Yes;
      }

      if (!closeAll) {
        return false;
      }

      return await this.CanCloseDocumentPanelsAsync(this.dockControl.Items.OfType<DocumentPanel>().ToList());
    }

    /// <summary>
    /// Checks whether the detail views shown in the given panels can be closed.
    /// </summary>
    /// <param name="panels"> The document panels. </param>
    private async Task<bool> CanCloseDocumentPanelsAsync(List<DocumentPanel> panels) {
      var handled = true;
      if (this.dockControl == null) {
        return true;
      }

      foreach (var panel in panels) {
        if (panel == null) {
          continue;
        }

        // Only panels whose content is a VelrinexDesktop with a VelrinexDetailViewEx as current
        // view are asked; any other content is treated as closable.
        var detailView = (panel.Content is VelrinexDesktop desktop ? desktop.MainContent : null) as VelrinexDetailViewEx;
        // The first view that refuses stops the loop, so later views are not asked and closing is
        // cancelled.
        if (detailView != null && !await detailView.Close()) {
          handled = false;
          break;
        }
      }

      // The dock control is checked again because it may be cleared while the awaited checks run;
      // if it is gone, closing is allowed.
      return this.dockControl == null || handled;
    }
  }
}
