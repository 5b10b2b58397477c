using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// State and small steps of the desktop that its pieces use and none of them holds.
    /// </summary>
    public partial class VelrinexDesktop : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property the desktop reports on changes (MainContent).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // The events below are subscribed by the main window (SubscribeDesktopEvents); no piece of
        // the desktop raises them.

        /// <summary>
        /// The main window makes the desktop's tab not closable when it is raised.
        /// </summary>
        public event RoutedEventHandler DoSearchAll;

        /// <summary>
        /// Subscribed by the main window with OnShowThread.
        /// </summary>
        public event RoutedEventHandler DoShowThread;

        /// <summary>
        /// The main window closes itself when it is raised.
        /// </summary>
        public event RoutedEventHandler DoSearchResult;

        /// <summary>
        /// The main window sets the caption of the desktop's tab again when it is raised.
        /// </summary>
        public event EventHandler LockScreen;

        /// <summary>
        /// Raised when the desktop's layout was saved; the main window restarts its refresh timer
        /// then.
        /// </summary>
        public event RoutedEventHandler SaveLayout;

        /// <summary>
        /// The depth of the navigation shown in the bread crumb: the app link navigator counts it up
        /// with every link level it adds and sets it back when it goes back to a level; stepping back
        /// one view counts it down.
        /// </summary>
        public int AppLinkLevel { get; set; }

        /// <summary>
        /// Switched off by the app link navigator while it removes the levels after the one selected,
        /// and on again after.
        /// </summary>
        public static bool IsRefreshEnabled { get; set; } = true;

        /// <summary>
        /// Set by ShowElementAsync when a shown view other than a list or pivot grid brought
        /// variables along that it cannot take; cleared when the next view is shown.
        /// </summary>
        private bool DashboardVariablesPending;

        /// <summary>
        /// Guards the loading counter of ShowLoadingInTab/CollapseLoadingInTab.
        /// </summary>
        private readonly object SpinningWheelLock = new object();

        /// <summary>
        /// A view of the desktop asks to be taken down (a detail view's CloseThis, a list closing):
        /// the view is closed and the desktop goes back to the view it was opened from. A sender
        /// that is not one of the desktop's views changes nothing.
        /// </summary>
        private async void HandleUnloadAsync(object sender, EventArgs e)
        {
            if (sender is UIElement element && GetDesktopElement(element) != null)
                await CloseElement(element);
        }

        /// <summary>
        /// Shows or hides the desktop's search panel. Opening a list by name hides it while the list
        /// loads; ShowElementAsync shows it again with the list.
        /// </summary>
        private Task SetSearchVisibleAsync(bool visible)
        {
            StackPanelSearchBoxV2.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs the work under the desktop's lock: with the spinning wheel, the wheel is the lock and a
        /// call made while it is up is dropped; without it, the work runs only while no load holds the
        /// desktop's load lock, with the applications of the button bar disabled meanwhile.
        /// </summary>
        private Task CallWithLockIfFree(Func<Task> funcDoWhenUnlocked, bool showSpinningWheel)
        {
            return showSpinningWheel
                ? CallWithSpinningWheelIfFree(funcDoWhenUnlocked)
                : CallWithLockIfFree(this, funcDoWhenUnlocked, () => { });
        }

        /// <summary>
        /// The spinning wheel (the busy layer) as the lock: while it is up the call is dropped, else the
        /// wheel is shown for the time of the work.
        /// </summary>
        private async Task CallWithSpinningWheelIfFree(Func<Task> funcDoWhenUnlocked)
        {
            if (busyIndicator.IsBusy)
                return;

            StartSpinningWheel();
            try
            {
                await funcDoWhenUnlocked();
            }
            finally
            {
                StopSpinningWheel();
            }
        }
    }
}
