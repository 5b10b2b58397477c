using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Utils.Helpers
{
    /// <summary>
    /// helper class for executing task based implementations without async/await
    /// </summary>
    public static class AsyncHelper
    {
        public static T Await<T>(Func<Task<T>> func)
        {
            // Task.Run moves the work off any captured synchronization context, so blocking here
            // does not deadlock on it; exceptions surface unwrapped, not as AggregateException.
            return Task.Run(func).GetAwaiter().GetResult();
        }

        public static void Await(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
