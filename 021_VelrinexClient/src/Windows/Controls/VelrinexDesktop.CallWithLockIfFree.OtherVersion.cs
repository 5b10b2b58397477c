/*
 * Runs an async action while a spinning-wheel dialog on the desktop serves as a busy lock, so
 * calls arriving while the wheel is shown skip their action; a null desktop runs the action with
 * no lock.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls {
    public partial class VelrinexDesktop : UserControl, IWpfParent {
        /// <summary>
        /// This overload reports the busy case through funcDoWhenLocked, which runs synchronously
        /// and is not awaited.
        /// </summary>
        public static async Task CallWithLockIfFree(VelrinexDesktop desktop, Action funcDoWhenLocked, Func<Task> funcDoWhenUnlocked) {
            if (desktop == null) {
                await funcDoWhenUnlocked();
                return;
            }
            // A wheel already shown counts as a held lock, so only funcDoWhenLocked runs.
            if (DialogManager.IsSpinningWheelDialogShown(desktop)) {
                funcDoWhenLocked();
                return;
            }
            try {
                await DialogManager.LaunchSpinningWheelDialog_InUI_ReturnTask(desktop, true);
                await funcDoWhenUnlocked();
            }
            finally {
                // Runs even if launching or the action throws, so a failure does not leave the
                // wheel up to block later calls.
                DialogManager.CloseSpinningWheelDialog(desktop);
            }
        }
        public static async Task CallWithLockIfFree(VelrinexDesktop desktop, Func<Task> funcDoWhenUnlocked) {
            if (desktop == null) {
                await funcDoWhenUnlocked();
                return;
            }
            if (DialogManager.IsSpinningWheelDialogShown(desktop)) {
                // With no locked callback, a busy desktop makes the call do nothing.
                return;
            }
            try {
                await DialogManager.LaunchSpinningWheelDialog_InUI_ReturnTask(desktop, true);
                await funcDoWhenUnlocked();
            }
            finally {
                DialogManager.CloseSpinningWheelDialog(desktop);
            }
        }
    }
}
