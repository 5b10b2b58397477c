using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Common.Logging;

namespace Velrinex.Client.Common.Helpers
{
    /// <summary> Helper Class for common Excecution Patterns </summary>
    public class DelayHelper
    {
        #region provide "Stopwatch" property of type Stopwatch

        private Stopwatch stopwatch;

        /// <summary> Internal Stopwatch for timing executions </summary>
        private Stopwatch Stopwatch =>
            stopwatch ?? (stopwatch = Stopwatch.StartNew());

        #endregion

        /// <summary> Time that the last Operation was executed </summary>
        private TimeSpan lastExecutedTime;

        /// <summary> Time that we start waiting for an Operation to be executed </summary>
        private TimeSpan waitExecutionTime;

        /// <summary> Internal way to wait for excecuting an Operation for the first time </summary>
        private TaskCompletionSource<object> excecutionWaitingBox;

        /// <summary> Object to Lock against during Execution </summary>
        private readonly object executionLock;

        /// <summary> Construct the Delay Helper Instance </summary>
        public DelayHelper()
        {
            executionLock = new object();
        }

        /// <summary> Perform an async Delay for the given number of Milliseconds </summary>
        /// <param name="ms"> The Number of Milliseconds to delay </param>
        /// <returns> Returns a Task that represents the delay. Its result is True if no other Operation was started meanwhile. </returns>
        public async Task<bool> Delay(int ms)
        {
            var instance = this;
            var currentTime = instance.Stopwatch.Elapsed;

            // The start time acts as a token. Any later Delay, AwaitTask or passing Rarefy call
            // overwrites it, so this call then returns false.
            instance.lastExecutedTime = currentTime;

            await Task.Delay(ms);

            return instance.lastExecutedTime == currentTime;
        }

        /// <summary> Perform an async Delay for a random number of Milliseconds in a specified range </summary>
        /// <param name="minDelayMs"> The minimum Number of Milliseconds to wait </param>
        /// <param name="maxDelayMs"> The maximum Number of Milliseconds to wait </param>
        /// <returns> Returns a Task that represents the delay </returns>
        public async Task<bool> Delay(int minDelayMs, int maxDelayMs)
        {
            var instance = this;

            var isLastRequest = await instance.Delay(minDelayMs);

            var currentTime = instance.Stopwatch.Elapsed;

            // waitExecutionTime starts at zero, so a caller that is always superseded is still let
            // through once more than maxDelayMs has passed since the last pass. Example: with max
            // = 1000 and the last pass at 2000 ms, a superseded call finishing at 3100 ms returns
            // true.
            if (isLastRequest || currentTime.Subtract(instance.waitExecutionTime).TotalMilliseconds > maxDelayMs)
            {
                instance.waitExecutionTime = currentTime;
                return true;
            }

            return false;
        }

        /// <summary> Request an Action. It returns false return code until a min throttling time has elapsed </summary>
        /// <param name="ms"> Number of Milliseconds to Throttle for </param>
        /// <returns> Returns True if the Host should perform the Action, and False if it should defer </returns>
        public bool Rarefy(int ms)
        {
            var currentTime = Stopwatch.Elapsed;
            // This uses the same lastExecutedTime that Delay and AwaitTask stamp, so those calls
            // also restart the throttle window.
            var deltaTime = currentTime.Subtract(lastExecutedTime);

            // The zero-time check lets the very first request through while the stopwatch has only
            // just started. Example: with ms = 500 and the last pass at 1000 ms, a call at 1400 ms
            // returns false and one at 1600 ms returns true.
            if (deltaTime.TotalMilliseconds > ms || currentTime.TotalMilliseconds < 0.01)
            {
                lastExecutedTime = currentTime;
                return true;
            }

            return false;
        }

        /// <summary> Let the DelayHelper track the execution of the given Task. </summary>
        /// <param name="task"> The Task to track </param>
        /// <returns> Returns True if no other Operation was started while the Task was running. </returns>
        public async Task<bool> AwaitTask(Task task)
        {
            var instance = this;
            var startTime = instance.Stopwatch.Elapsed;

            instance.lastExecutedTime = startTime;

            await task;

            return instance.lastExecutedTime == startTime;
        }

        /// <summary> Let the DelayHelper track the execution of the given Task. </summary>
        /// <param name="task"> The Task to track </param>
        /// <returns> Returns the result of the Task, and True if no other Operation was started while the Task was running. </returns>
        public async Task<Tuple<T, bool>> AwaitTaskWithResult<T>(Task<T> task)
        {
            var instance = this;
            var startTime = instance.Stopwatch.Elapsed;

            instance.lastExecutedTime = startTime;

            var result = await task;

            return new Tuple<T, bool>(result, instance.lastExecutedTime == startTime);
        }

        /// <summary> Execute an AsyncTaskExecuteFunc in a non reentrant manner - if it has been already started, we do not execute it a second time. </summary>
        /// <param name="executeFunc">Given AsyncTaskExecuteFunc to execute</param>
        /// <param name="catchAction">Action that is executed should an Exception occur inside the instance.TaskExecuteFunc</param>
        /// <param name="nonExecutedAction">Action which is to be performed if the parameter executionfunc is already called from somewhere else (can be used for throttling).</param>
        /// <param name="suppressException">If true, we suppress the exception here, and do not rethrow it ... :-) </param>
        /// <param name="autoReset">Optional Parameter. If set true, we automatically reset the execution state at the end of the execution.</param>
        /// <returns>Task that represents the Execution.</returns>
        public async Task<bool> ExecuteFirstAwaitOthers(Func<Task> executeFunc, Action<Exception> catchAction, Action nonExecutedAction = null, bool suppressException = false, bool autoReset = false)
        {
            var instance = this;
            var alreadyStarted = false;
            TaskCompletionSource<object> tcs;

            // Only the caller that creates the box runs executeFunc. The lock keeps two callers
            // from both seeing null and both running it.
            lock (instance.executionLock)
            {
                if (instance.excecutionWaitingBox == null)
                    instance.excecutionWaitingBox = new TaskCompletionSource<object>();
                else
                    alreadyStarted = true;

                tcs = instance.excecutionWaitingBox;
            }

            // The box is read inside the lock. With autoReset it can be reset to null by the
            // running caller, so later callers may see a fresh box.

            if (alreadyStarted)
            {
                nonExecutedAction?.Invoke();

                // Waiting callers resume only when the box's task completes. They then return
                // false below without running executeFunc.
                await tcs.Task;
            }

            // The first caller's box was created above and has not yet completed, so it goes on to
            // execute.
            if (tcs.Task.IsCompleted)
                return false;

            var success = false;

            try
            {
                await executeFunc();

                success = true;
            }
            catch (Exception e)
            {
                // The action is copied to a local before the null check.
                var catchActionCopy = catchAction;
                catchActionCopy?.Invoke(e);

                if (suppressException == false)
                    throw;
            }
            finally
            {
                tcs.LogTrace(instance, LogLevel.Warn, null, success, "FAILED: !!!!!");

                // Without autoReset the box stays set, so every later call takes the waiting path
                // instead of executing again.
                if (autoReset)
                    instance.excecutionWaitingBox = null;

                tcs.TrySetResult(null);
            }

            return true;
        }
    }
}
