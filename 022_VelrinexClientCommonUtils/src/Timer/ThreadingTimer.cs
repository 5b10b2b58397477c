/*
 * Runs a caller-supplied callback on a System.Threading.Timer, first after the due time and then
 * once every period, passing the given state object each time. The wrapper exposes only
 * rescheduling through Change and stopping through Dispose.
 */
using System;

namespace Velrinex.Client.Common.Utils.Timer
{
    public class ThreadingTimer : IDisposable
    {
        private readonly System.Threading.Timer _timer;
        public ThreadingTimer(TimerCallback action, object obj, int dueTime, int period)
        {
            // The lambda hands the timer's state argument to action, so action gets the obj given
            // here.
            _timer = new System.Threading.Timer(x =>
            {
                action(x);
            }, obj, dueTime, period);
        }

        public ThreadingTimer(TimerCallback action, object obj, TimeSpan dueTime, TimeSpan period)
        {
            _timer = new System.Threading.Timer(x =>
            {
                action(x);
            }, obj, dueTime, period);
        }


        public void Dispose()
        {
            _timer.Dispose();
        }

        public bool Change(TimeSpan dueTime, TimeSpan period)
        {
            return _timer.Change(dueTime, period);
        }
    }
}
