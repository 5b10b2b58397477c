/*
 * Blocks the UI thread until a task ends, while still pumping dispatcher messages inside a nested
 * frame.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Helpers
{
    public static class TaskExtension
    {
        public static void WaitOnUi(this Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            var nestedFrame = new DispatcherFrame();

            // Once the task completes, this continuation sets Continue to false, which ends the
            // frame pushed below.
            task.ContinueWith(_ => nestedFrame.Continue = false);

            Dispatcher.PushFrame(nestedFrame);
            // Wait rethrows a faulted or cancelled task's exception inside an AggregateException.
            task.Wait();
        }

        public static T ResultOnUi<T>(this Task<T> task)
        {
            if (task is null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            var nestedFrame = new DispatcherFrame();

            task.ContinueWith(_ => nestedFrame.Continue = false);

            Dispatcher.PushFrame(nestedFrame);

            return task.Result;
        }
    }
}
