/*
 * Debounces a stream of values: each AddRequest stores the value and restarts a timer, so only the
 * last value given within the wait window gets reported. When the timer elapses, the work is
 * passed to UIThread.Invoke, which stops the timer, restarts the stopwatch and raises Finished
 * with that last value. Subscribers are added and removed through a lock-free exchange loop. For
 * example, with 300 ms, calls at 0 ms and 200 ms lead to one Finished call near 500 ms carrying
 * the second value.
 */
using Velrinex.Client.Common.Utility;
using System.Diagnostics;
using System.Timers;
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Utility {
    public class SearchWaiter<T> {
        private Timer SearchTimer;
        /// <summary>
        /// Static, so all instances sharing the same T use one lock.
        /// </summary>
        private readonly static object SearchTimerUpdateLocker=new object();
        /// <summary>
        /// Not started until the first Finished round, so it reads 0 before then.
        /// </summary>
        private readonly Stopwatch SinceLastSearch;
        private T LastSearchValue;

        public SearchWaiter(int waitMillis=300) {
            SearchTimer=new Timer(waitMillis);
            SearchTimer.Enabled=false;
            SearchTimer.Elapsed+=SearchTimer_Elapsed;
            SinceLastSearch=new Stopwatch();
        }

        public delegate void RoutedEventArgsWithNewValueEvent<T>(object sender, RoutedEventArgsWithNewValue<T> e);
        public class RoutedEventArgsWithNewValue<TValueType>:RoutedEventArgs {
            public TValueType NewValue { get; set; }
        }
        private RoutedEventArgsWithNewValueEvent<T> Finished_;
        public event RoutedEventArgsWithNewValueEvent<T> Finished {
            add {
                var initialVal=Finished_;
                RoutedEventArgsWithNewValueEvent<T> last;
                do {
                    last=initialVal;
                    var newVal=last+value;
                    // Retries if another thread swapped the delegate between the read and the
                    // exchange.
                    initialVal=System.Threading.Interlocked.CompareExchange(ref Finished_, newVal, last);
                } while(initialVal!=last);
            }
            remove {
                var initialVal=Finished_;
                RoutedEventArgsWithNewValueEvent<T> last;
                do {
                    last=initialVal;
                    var newVal=last-value;
                    initialVal=System.Threading.Interlocked.CompareExchange(ref Finished_, newVal, last);
                } while(initialVal!=last);
            }
        }

        public void AddRequest(T value) {
            this.LogDebug("");
            lock (SearchTimerUpdateLocker) {
                LastSearchValue=value;
                SearchTimer.Stop();
                // Stop then Start resets the countdown to the full wait.
                SearchTimer.Start();
            }

        }
        public bool HasRequest() {
            // True from AddRequest until the elapsed handler stops the timer.
            return SearchTimer.Enabled;
        }
        public long LastRequestFinished() {
            return SinceLastSearch.ElapsedMilliseconds;
        }

        private void SearchTimer_Elapsed(object sender, ElapsedEventArgs e) {
            this.LogDebug("");
            Velrinex.Client.Common.Utility.UIThread.Invoke(() => {
                lock(SearchTimerUpdateLocker) {
                    SearchTimer.Stop();
                    SinceLastSearch.Restart();
                    var ea=new RoutedEventArgsWithNewValue<T>() {
                        NewValue=LastSearchValue
                    };
                    // A local copy keeps a concurrent remove from nulling the delegate between the
                    // check and the call.
                    var fn=Finished_;
                    if(fn==null)
                        return;
                    fn(this, ea);
                }
            });
        }

    }
}
