/*
 * Routes popup-menu method calls to plugin handling and manages loading-indicator visibility
 * around plugin content. A menu event is ignored once the desktop is disposed; otherwise its
 * sender and arguments are wrapped and passed to HandlePluginsAsync through CallWithLockIfFree.
 * Any failure is logged and shown to the user.
 */
using DevExpress.Xpf.Core;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Forms;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
  public partial class VelrinexDesktop : UserControl, IWpfParent
  {
    private async void Sender_DoMethod(object sender, PopupMenuDoMethodEventArgs e)
    {
      // Being async void, an exception not caught here would escape to the synchronization context
      // instead of a caller.
      try
      {
        if (IsDisposed)
        {
          this.LogInfo("Finished Execution!", null, @"Fehler");
          return;
        }

        await CallWithLockIfFree(async () =>
        {
          // The anonymous object carries the menu item as Selected and the event arguments as
          // AdditionalInformation.
          var obj = new
          {
            Selected = sender,
            AdditionalInformation = e
          };

          // ConfigureAwait(false) lets the rest of this lambda run without returning to the UI
          // thread.
          await HandlePluginsAsync(obj, false).ConfigureAwait(false);
        }, true);
      }
      catch (Exception ex)
      {
        this.Log(ex, null, false, global::Common.Logging.LogLevel.Error, @"Fehler");
        VelrinexMessageBox.Show(MessageTextLookup.ErrorOccurred + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
      }
    }

    public async Task LoadingIndicatorEnablingAsync(bool disableButtons)
    {
      this.LogDebug($"Waiting for load lock, free slots: {loadLock.CurrentCount}.", null, @"LoadingIndicator");

      // Suspends until loadLock has a free slot, which is logged before and after.
      await loadLock.WaitAsync();

      this.LogDebug($"Load lock entered, free slots: {loadLock.CurrentCount}.", null, @"LoadingIndicator");

      LoadingIndicatorEnablingAsync(disableButtons);
    }

    public async void HandlePluginViews(UIElement element)
    {
      // The loading border stays collapsed while SpeedySetContent runs and is made visible again
      // afterwards.
      if (ExStackPanelLoadingBorder != null)
        ExStackPanelLoadingBorder.Visibility = Visibility.Collapsed;

      await SpeedySetContent(element);

      ExStackPanelLoadingBorder.Visibility = Visibility.Visible;
    }
  }
}
