using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public abstract class RefreshableTileViewModel : QueryableTileViewModel
    {
        /// <summary>
        /// Static, so one semaphore is shared by every refreshable tile and only one tile refreshes
        /// at a time across the whole dashboard.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// gets or sets is refreshing
        /// </summary>
        private bool isRefreshing;
        /// <summary>
        /// gets or sets a value indicating whether a tile load error occurred
        /// </summary>
        private bool tileLoadErrorOccurred;
        private System.Timers.Timer timer;
        private bool disposed;
        private bool configLoaded;
        private Task tileLoadingTask;
        private RelayCommand refreshCommand;

        /// <summary>
        /// resets the tile load error flag
        /// </summary>
        protected void ResetTileLoadErrorFlag()
        {
            // Clearing the flag lets the next error be reported again, and stops TimerOnElapsed
            // from treating the tile as failed.
            this.tileLoadErrorOccurred = false;
        }

        /// <summary>
        /// handle a tile exception
        /// </summary>
        /// <param name="exc">exception</param>
        protected void HandleTileException(Exception exc)
        {
            // Only the first error since the flag was last reset is logged as an error. Later
            // errors are only logged at debug level.
            if (this.tileLoadErrorOccurred)
            {
                this.LogDebug(null, exc, $"{MethodBase.GetCurrentMethod().DeclaringType.FullName}.{MethodBase.GetCurrentMethod().Name}");
                return;
            }
            this.tileLoadErrorOccurred = true;
            string description = "Error while loading tile:\n";
            description += $"RefreshableTileViewModel Property TileModel.Name = {this.TileName}\n";
            description += $"RefreshableTileViewModel Property TileModel.Title = {this.TileCaption}\n";
            this.Log(exc, description, true, LogLevel.Error, $"{MethodBase.GetCurrentMethod().DeclaringType.FullName}.{MethodBase.GetCurrentMethod().Name}");
        }
        /// <summary>
        /// gets or sets a value indicating whether this <see cref="RefreshableTileViewModel"/> missed its tick due to being in a non visible dashboard.
        /// </summary>
        public bool MissedTickDueToInactiveDashboard
        {
            get => this.missedTickDueToInactiveDashboard;
            set => this.missedTickDueToInactiveDashboard = value;
        }
        /// <summary>
        /// gets or sets a value indicating whether [beep when refresh].
        /// </summary>
        /// <value><c>true</c> if [beep when refresh]; otherwise, <c>false</c>.</value>
        public bool BeepWhenRefresh
        {
            get => this.TileModel.BeepWhenRefresh;
            set
            {
                this.TileModel.BeepWhenRefresh = value;
                this.OnPropertyChanged(nameof(BeepWhenRefresh));
            }
        }
        /// <summary>
        /// gets or sets the refresh seconds.
        /// </summary>
        /// <value>The refresh seconds.</value>
        public int RefreshSeconds
        {
            get => this.TileModel.RefreshSeconds;
            set
            {
                if (this.TileModel.RefreshSeconds == value)
                    return;
                this.TileModel.RefreshSeconds = value;
                this.OnPropertyChanged(nameof(RefreshSeconds));
            }
        }
        /// <summary>
        /// gets the applied refresh seconds
        /// </summary>
        public int AppliedRefreshSeconds => this.TileModel.AppliedRefreshSeconds;
        /// <summary>
        /// gets or sets the tile model
        /// </summary>
        public QueryableTileModel TileModel
        {
            get => base.TileModel;
            set
            {
                base.TileModel = value;
                this.OnPropertyChanged("TileModel");
            }
        }
        private bool missedTickDueToInactiveDashboard = false;

        /// <summary>
        /// Called after each refresh of the data; cleared when the tile is disposed.
        /// </summary>
        public Action RefreshDataCompleted;

        public void EnableTimer()
        {
            // A zero or negative interval creates and enables no timer, and a timer that already
            // exists is left unchanged.
            if (this.AppliedRefreshSeconds <= 0)
            {
                return;
            }

            // Support for config change of refresh interval
            if (this.timer == null)
            {
                this.timer = new System.Timers.Timer(this.AppliedRefreshSeconds * 1000);
                this.timer.Elapsed += this.TimerOnElapsed;
            }
            else if (Math.Abs(this.timer.Interval - this.AppliedRefreshSeconds * 1000) > 0.000001)
            {
                this.DisableTimer();
                this.timer = new System.Timers.Timer(this.AppliedRefreshSeconds * 1000);
                this.timer.Elapsed += this.TimerOnElapsed;
            }
            else
            {
                this.timer.Elapsed -= this.TimerOnElapsed;
                this.timer.Elapsed += this.TimerOnElapsed;
            }

            this.timer.Enabled = true;
        }

        public void DisableTimer()
        {
            if (this.timer != null)
            {
                this.timer.Enabled = false;
                this.timer.Elapsed -= this.TimerOnElapsed;
            }
        }

        /// <summary>
        /// restart the refresh of this tile
        /// </summary>
        /// <returns></returns>
        public async Task RestartRefresh()
        {
            // Only a tile that missed a tick refreshes here. The flag is cleared before
            // refreshing, so a second call does nothing.
            if (!this.MissedTickDueToInactiveDashboard)
                return;
            this.MissedTickDueToInactiveDashboard = false;
            try
            {
                await semaphore.WaitAsync();
                await this.RefreshData();
            }
            finally
            {
                semaphore.Release();
            }
            // Stop then Start makes the next tick come a full interval after this catch-up rather
            // than soon after it.
            this.timer.Stop();
            this.timer.Start();
        }

        /// <summary>
        /// handles the timer elapsed event
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event arguments</param>
        protected virtual async void TimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            // After shutdown starts, the timer is disabled or the first load error is recorded,
            // the timer stops and unsubscribes, so the tile gets no more ticks from this timer.
            if (this.timer == null)
                return;
            if (Program.IsShuttingDown || !this.timer.Enabled || this.tileLoadErrorOccurred)
            {
                this.timer.Stop();
                this.timer.Elapsed -= this.TimerOnElapsed;
                return;
            }
            // While the dashboard is hidden, the timer stops and the tick is remembered, and
            // RestartRefresh catches up once the dashboard is shown again.
            if (!DashboardSettings.Current.AutoRefresh)
            {
                this.timer.Stop();
                this.MissedTickDueToInactiveDashboard = true;
                return;
            }
            // isRefreshing is set before waiting on the shared semaphore, so a tick that arrives
            // while this tile is still queued behind another tile is also skipped.
            if (this.isRefreshing)
            {
                this.LogWarning($"Refresh of tile {this.TileCaption} is still running, tick skipped", null, $"{nameof(RefreshableTileViewModel)}.{nameof(TimerOnElapsed)}");
                return;
            }
            try
            {
                this.isRefreshing = true;
                await semaphore.WaitAsync();
                // While a network error is flagged, the tick does nothing, but the finally block
                // still logs it as finished and releases the semaphore.
                if (!NetworkErrorManager.Instance.PendingErrorhandlers)
                    await this.RefreshData(false);
            }
            catch (Exception exc)
            {
                this.HandleTileException(exc);
            }
            finally
            {
                this.LogDebug(string.Format("Timer refresh of tile {0} finished", this.TileCaption), null, $"{nameof(RefreshableTileViewModel)}.{nameof(TimerOnElapsed)}");
                this.isRefreshing = false;
                semaphore.Release();
            }
        }
        /// <summary>
        /// dispose override
        /// </summary>
        /// <param name="managed">managed dispose</param>
        protected override void Dispose(bool managed)
        {
            // A second Dispose does nothing, and base.Dispose runs even if the cleanup here
            // throws.
            if (this.disposed)
                return;
            try
            {
                // clear callback function
                this.RefreshDataCompleted = null;
                if (this.timer != null)
                {
                    // Unsubscribing here means no tick reaches this view model after it is
                    // disposed.
                    this.DisableTimer();
                    this.timer = null;
                }
                this.disposed = true;
            }
            finally
            {
                base.Dispose(managed);
            }
        }
        /// <summary>
        /// load config
        /// </summary>
        protected async Task LoadConfigAsync(bool forceRefresh=false)
        {
            // The configuration loads once unless forceRefresh is set. configLoaded is set only
            // after DoLoadConfigAsync completes, so a load that throws is tried again on the next
            // refresh.
            if (this.configLoaded & !forceRefresh)
                return;
            await this.DoLoadConfigAsync();
            this.configLoaded = true;
        }
        /// <summary>
        /// do the async config load 
        /// </summary>
        /// <returns></returns>
        protected virtual async Task DoLoadConfigAsync()
        {
        }
        /// <summary>
        /// refresh the data 
        /// </summary>
        private async Task RefreshData(bool refreshConfig = false)
        {
            this.LogDebug(string.Format("Refreshing tile {0}", this.TileCaption), null, $"{nameof(RefreshableTileViewModel)}.{nameof(RefreshData)}");
            // Timer ticks and RestartRefresh call this without forcing a reload, so the cached
            // configuration is reused.
            await this.LoadConfigAsync(refreshConfig);
            var loadingTask = this.LoadData(false);
            this.tileLoadingTask = loadingTask;
            await loadingTask;
            this.RefreshDataCompleted?.Invoke();
        }

        /// <summary>
        /// Refreshes the tile's data now; the parameter tells whether the configuration is loaded
        /// again as well. Errors are handled like those of a timer refresh.
        /// </summary>
        public RelayCommand RefreshCommand => this.refreshCommand ?? (this.refreshCommand = new RelayCommand(this.ExecuteRefresh, null));

        private async void ExecuteRefresh(object refreshConfig)
        {
            try
            {
                await this.RefreshData(refreshConfig is bool reload && reload);
            }
            catch (Exception exc)
            {
                this.HandleTileException(exc);
            }
        }

        /// <summary>
        /// The data load of the tile's last refresh; a completed task when it has not refreshed
        /// yet.
        /// </summary>
        public Task GetTileLoadingTask()
        {
            return this.tileLoadingTask ?? Task.CompletedTask;
        }
    }
}
