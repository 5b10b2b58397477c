using System;
using System.Threading;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.Utils.Timer
{
    /// <summary>
    /// cheap fill for System.Timers.Timer. Elapsed Event times may be delayed!
    /// </summary>
    [NotHotpluggableDependency(
        "This Module depends on Timing to refresh the GUI or other elements. " +
        "We recommend to recompile Velrinex with this Plugin included in most cases or to completely restart the application.",
        "A plugin replacement for this plugin is only available if Timers really have to be used. " +
        "Try to avoid using this Module and add ML:SystemEventsModule to your RequiredModuleList if possible.")]
    public class Timer : IDisposable
    {
        /// <summary>
        /// locking object to ensure thread safe access
        /// </summary>
        private readonly Object sync = new Object();

        
        /// <summary>
        /// Interval or event delay
        /// </summary>
        private double interval;

        /// <summary>
        /// The timing instance
        /// </summary>
        private ThreadingTimer timer;

        /// <summary>
        /// Auto reset intervals
        /// </summary>
        private bool autoReset;

        /// <summary>
        /// the event to be raised on interval
        /// </summary>
        private ElapsedEventHandler elapsedEvent;

        /// <summary>
        /// Timer auto reset field
        /// </summary>
        public bool AutoReset
        {
            get
            {
                return autoReset;
            }
            set
            {
                this.autoReset = value;
            }
        }


        /// <summary>
        /// this timers enabled state
        /// </summary>
        public bool Enabled
        {
            get
            {
                var gotLock = false;
                try
                {
                    Monitor.Enter(this.sync, ref gotLock);
                    return (this.timer != null);
                }
                finally
                {
                    if (gotLock) Monitor.Exit(this.sync);
                }
            }
            set
            {
                var gotLock = false;
                try
                {
                    Monitor.Enter(this.sync, ref gotLock);

                    // nothing changed
                    if ((this.timer != null) == value)
                        return;

                    // shutdown timing
                    if (!value)
                    {
                        var timer = this.timer;
                        timer?.Dispose();
                        this.timer = null;
                    }

                    // enabling the timer
                    if (!value) return;


                    // create a new timer
                    
                        
                        this.timer = new ThreadingTimer(Callback, this, 
                               (int) this.Interval, // time to first interval trigger
                                (AutoReset)? (int) this.Interval : 0); //interval time for future triggers

                }
                finally
                {
                    if (gotLock) Monitor.Exit(this.sync);
                }
            }
        }

        /// <summary>
        /// generic timer interval
        /// </summary>
        public double Interval
        {
            get
            {
                return this.interval;
            }
            set
            {
                var gotLock = false;
                try
                {
                    //validate input
                    if (value <= 0)
                        throw new ArgumentException("Set interval to a value greater than zero." + value.ToString());

                    Monitor.Enter(this.sync, ref gotLock);

                    // The new interval is stored even when stopped, so the next Start uses it.
                    this.interval = value;
                    if (this.timer == null)
                        return;

                    // Changing the interval restarts the countdown from now rather than keeping
                    // the current phase.
                    timer.Dispose();// dispose the timer

                    // sync inteval with timing instance
                    timer = new ThreadingTimer(Callback, this, 
                        (int)this.Interval, (AutoReset)?  (int) this.Interval: 0);

                }
                finally
                {
                    if (gotLock) Monitor.Exit(this.sync);
                }
            }
        }


        /// <summary>
        /// The default construcor that uses a 100ms interval value.
        /// </summary>
        public Timer() : this(100) { }


        /// <summary>
        /// Generic timer constructor
        /// </summary>
        public Timer(double interval)
        {
            // The upper bound is checked only here, so values above Int32.MaxValue set later
            // through Interval are cast to int unchecked.
            if (interval > Int32.MaxValue)
                throw new ArgumentException("Set interval to a value less than Int32.MaxValue." + interval.ToString(), nameof(interval));

            // AutoReset must be set before Interval so any timer built from these values repeats
            // by default.
            AutoReset = true;
            Interval = interval;
        }


        public void Dispose()
        {
           
               Dispose(true);
          
        }


        /// <summary>
        /// the elapsed event for raising on a timmed basis.
        /// </summary>
        public event ElapsedEventHandler Elapsed
        {
            add
            {
                ElapsedEventHandler prevHandler;
                ElapsedEventHandler newHandler;
                // Lock-free add: retries until no other thread replaced the delegate between the
                // read and the swap.
                do
                {
                    prevHandler = this.elapsedEvent;
                    newHandler = (ElapsedEventHandler)Delegate.Combine(prevHandler, value);
                } while (Interlocked.CompareExchange(ref this.elapsedEvent, newHandler, prevHandler) != prevHandler);
            }
            remove
            {
                ElapsedEventHandler prevHandler;
                ElapsedEventHandler newHandler;
                do
                {
                    prevHandler = this.elapsedEvent;
                    newHandler = (ElapsedEventHandler)Delegate.Remove(prevHandler, value);
                } while (Interlocked.CompareExchange(ref this.elapsedEvent, newHandler, prevHandler) != prevHandler);
            }
        }


        public void BeginInit()
        {
            // no need to notify of init state changes
        }


        /// <summary>
        /// Stops timing and releases timing instance
        /// </summary>
        public void Close()
        {
            // defers to enabled property for lock and value set
            Enabled = false;
        }


        public void EndInit()
        {
            // no need to notify init state changes
        }


        /// <summary>
        /// Start timing
        /// </summary>
        public void Start()
        {
            this.Enabled = true;// defers to enabled property for lock and set
        }

        /// <summary>
        /// stop timing
        /// </summary>
        public void Stop()
        {
            Enabled = false;// defers to enabled property for lock and set value
        }


        protected void Dispose(bool disposing)
        {
           Close();
        }


        /// <summary>
        /// Runs on a thread-pool thread; handlers may run concurrently with each other if a handler
        /// takes longer than the interval.
        /// </summary>
        private static void Callback(Object state)
        {
            var timer = (Timer) state;
            if (!timer.Enabled)
                return;

            // The delegate is copied once so a concurrent remove cannot null it between the check
            // and the call.
            var escriptoreEvent = timer.elapsedEvent;

            // A one-shot timer disables itself before invoking handlers, so a handler may call
            // Start to rearm it.
            if (!timer.AutoReset)
                timer.Enabled = false;

            if (escriptoreEvent == null)
                return;

            // The stamp is the callback's local time, which can trail the scheduled time.
            var e = new ElapsedEventArgs(DateTime.Now);
            try
            {
                // Handlers run outside the lock, so they may set Enabled or Interval without
                // deadlock.
                escriptoreEvent(timer, e);
            }
            // suppress exceptions from event handler delegates
            catch (Exception ex)
            {
                Log.Error(typeof(Timer), ex, $"Exception on event delegate for {nameof(Timer)}");
            }

        }



    
    }


    /// <summary>
    /// Event argument time stamping event arguments from the <see cref="Timer"/>
    /// </summary>
    public class ElapsedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiate new event arguments
        /// </summary>
        /// <param name="time"></param>
        internal ElapsedEventArgs(DateTime time)
        {
            SignalTime = time;
        }


        /// <summary>
        /// the DateTime of this time event
        /// </summary>
        public DateTime SignalTime { get; }
    }
    
}
