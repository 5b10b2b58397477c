using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector
{
    public static class AsyncHelperRoutines
    {
        /// <summary>
        /// Runs the call and waits for it at most the given number of seconds; a call that takes
        /// longer ends in a TimeoutException (the call itself is not stopped).
        /// </summary>
        public static async Task<T> ExecuteAsyncWithTimeoutThrowException<T>(int timeoutSeconds, Func<Task<T>> call)
        {
            Task<T> task = call();
            if (await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(timeoutSeconds))) != task)
                throw new TimeoutException("The call did not finish within " + timeoutSeconds + " seconds.");
            return await task;
        }
    }
}
