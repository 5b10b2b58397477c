using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Controls.Dashboard.Utility.Helpers
{
    /// <summary>
    /// Runs work while the record selection of a desktop page is held: works on the same page run
    /// one after another, so each sees the records that were selected when it started.
    /// </summary>
    public static class RecordSelectionLock
    {
        private static readonly ConditionalWeakTable<VelrinexDesktop, SemaphoreSlim> locks = new ConditionalWeakTable<VelrinexDesktop, SemaphoreSlim>();

        /// <summary>
        /// Without a desktop page the work runs at once. With showBusy the page shows its busy
        /// indicator while the work runs.
        /// </summary>
        public static async Task RunAsync(VelrinexDesktop desktop, Func<Task> work, bool showBusy)
        {
            if (desktop == null)
            {
                await work();
                return;
            }

            var gate = locks.GetValue(desktop, _ => new SemaphoreSlim(1, 1));
            await gate.WaitAsync();
            try
            {
                if (showBusy)
                    await desktop.RunAsync(work, true);
                else
                    await work();
            }
            finally
            {
                gate.Release();
            }
        }
    }
}
