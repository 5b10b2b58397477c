using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// Provides a locking mechanism to be used when doing other operations within App dlls
    /// </summary>
    public partial class VelrinexDesktop : UserControl, Controls.Desktop.IWpfParent, IParent {
        public Action<object, StartAppEventArgs> StartAppAction { 
            get {
                return startAppHandler;
            } 
            set {
                startAppHandler = value;
            } 
        }

        private void OnStartAppRequested(object sender, StartAppEventArgs e) {
            // Requests are dropped while no StartAppAction is set.
            if (StartAppAction == null) { return; }
            StartAppAction.Invoke(sender, e);
        }

        private void InputLockRelease() {
            Cursor = null;
            // loadLock is dereferenced here before the null-conditional release below, so a null
            // lock fails at this line.
            this.LogDebug($"InputLockRelease: {loadLock.CurrentCount}", null, nameof(InputLockRelease));
            // A release beyond the semaphore's maximum throws SemaphoreFullException, which is
            // swallowed, so extra releases leave the count unchanged.
            try {
                loadLock?.Release();
            } catch(SemaphoreFullException e) {
            }
            this.LogDebug($"MainDesktop.ReleaseInputLock: {loadLock.CurrentCount}", null, nameof(InputLockRelease));
        }

        static void ReleaseResource(object state) {
            if (state == null) { return; }
            ((VelrinexDesktop) state).InputLockRelease();
        }
        /// <summary>
        /// Check for a lock of the whole Desktop
        /// </summary>
        /// <returns>Desktop is locked, App should currently not/cannot be accessed</returns>
        public static bool IsDesktopLocked(VelrinexDesktop desktop) {
            // A null desktop counts as unlocked.
            if (desktop != null) { return desktop.InputLocked(); }
            return false;
        }
        /// <summary>
        /// Calls said func after the Desktop lock is released.
        /// </summary>
        public static async Task CallWithLockWait(VelrinexDesktop desktop, Func<Task> func, bool disableButtons = true) {
            await Task.FromResult(0);
            // Checks the count and then waits, so another caller can take the lock in between and
            // the wait still blocks. Buttons are disabled only while waiting; if the lock is free,
            // or disableButtons is false, func runs at once.
            if (desktop != null && desktop.loadLock.CurrentCount == 0 && disableButtons) {
                desktop.Dispatcher.Invoke(() => { desktop.ButtonBarStatic.SetAppsEnabled(false); });
                await desktop.loadLock.WaitAsync();
                desktop.Dispatcher.Invoke(() => { desktop.ButtonBarStatic.SetAppsEnabled(true); });
                // The slot is handed straight back, so this method only waits for the lock to come
                // free and never holds it while func runs.
                desktop.loadLock.Release();
            }
            await func();
        }
        /// <summary>
        /// Calls given func only for non-locked UI, calls alternative otherwise 
        /// </summary>
        public static async Task CallWithLockIfFree(VelrinexDesktop desktop, Func<Task> funcDoWhenUnlocked, Action funcDoWhenLocked) {
            await Task.FromResult(0);
            // A count of 1 means free. The lock is not taken here, so two callers that both see 1
            // can run at the same time.
            if (desktop != null && desktop.loadLock.CurrentCount == 1) {
                desktop.Dispatcher.Invoke(() => { desktop.ButtonBarStatic.SetAppsEnabled(false); });
                // The apps are enabled again even if funcDoWhenUnlocked throws; the exception
                // still reaches the caller.
                try {
                    await funcDoWhenUnlocked();
                } finally {
                    desktop.Dispatcher.Invoke(() => { desktop.ButtonBarStatic.SetAppsEnabled(true); });
                }
            } else {
                // Also runs when desktop is null, so a missing desktop is treated as locked.
                funcDoWhenLocked();
            }
        }
        void OnAppsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            RefreshActionButton();
        }
    }
}
