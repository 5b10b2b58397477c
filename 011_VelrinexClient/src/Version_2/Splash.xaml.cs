/*
 * Shows a centred splash window that plays a video and displays a status line. A 100 ms timer
 * copies the static LoadingText into the tbLoading label on the UI thread. The timer is stopped
 * and disposed both by CloseSplashScreen and by the Closing handler.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using DevExpress.Xpf.Core;
using Timer = System.Timers.Timer;

namespace Velrinex.Client.Version_2
{
    /// <summary>
    /// Interaction logic for Splash.xaml
    /// </summary>
    public partial class Splash : SplashScreenWindow
    {
        private const string SplashVideoFile = "SPLASH_VIDEO_FILE";

        private Timer? _loadingTimer;

        /// <summary>
        /// Static so other code can set it without a window reference; whatever it holds, null
        /// included, shows up on the next tick.
        /// </summary>
        public static string? LoadingText { get; set; }

        public void CloseSplashScreen()
        {
            this.Close();
            _loadingTimer?.Stop();
            _loadingTimer?.Dispose();
        }

        /// <summary>
        /// Plain concatenation, so the constant must be a path relative to the base directory.
        /// </summary>
        private string VideoPath => AppContext.BaseDirectory + SplashVideoFile;

        public Splash()
        {
            InitializeComponent();
            MediaElement.Source = new Uri(VideoPath, UriKind.Absolute);
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            _loadingTimer = new Timer();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread.
            _loadingTimer.Interval = 100;
            _loadingTimer.Elapsed += _loadingTimer_Elapsed;
            _loadingTimer.Start();
            Closing += Splash_Closing;
        }

        private void Splash_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            _loadingTimer?.Stop();
            _loadingTimer?.Dispose();
        }

        private void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Clears the grid's background once playback finishes.
            GridBackground.Background = null;
        }

        private void _loadingTimer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            try
            {
                // Controls can only be touched on the UI thread; TaskCanceledException is ignored
                // because it arises when the dispatcher shuts down while a tick is pending, as
                // during closing.
                this.Dispatcher.Invoke<string?>(UpdateLoadingText);
            }
            catch (TaskCanceledException)
            {

            }
        }

        private string? UpdateLoadingText()
        {
            var text = LoadingText;

            tbLoading.Text = text;

            return text;
        }
    }
}
