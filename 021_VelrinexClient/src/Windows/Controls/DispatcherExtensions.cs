using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Runs work on the thread a WPF object belongs to.
    /// </summary>
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the action at once when the calling thread owns the object, otherwise runs it
        /// synchronously on the object's dispatcher.
        /// </summary>
        public static void InvokeIfRequired(this DispatcherObject target, Action action)
        {
            if (target.CheckAccess())
            {
                action();
            }
            else
            {
                target.Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Starts the asynchronous work on the dispatcher's thread; the returned task ends when
        /// that work has ended (and carries its exception).
        /// </summary>
        public static Task InvokeTaskAsync(this Dispatcher dispatcher, Func<Task> func)
        {
            return dispatcher.InvokeAsync(func).Task.Unwrap();
        }
    }
}
