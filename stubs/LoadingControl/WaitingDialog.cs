// Stand-in for the LoadingControl library (see LoadingControl.csproj): the small window shown
// while a job runs. It is a plain WPF window without content; Show and Close come from Window.
// Wait(seconds) raises OnDone once the given number of seconds has passed (0: at once, on the
// dispatcher); Message and BIObjectNotComplete are kept for the caller.
using System;
using System.Windows;
using System.Windows.Threading;

namespace LoadingControl
{
    public class WaitingDialog : Window
    {
        public WaitingDialog()
        {
            WindowStyle = WindowStyle.None;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
        }

        public string Message { get; set; }

        public bool BIObjectNotComplete { get; set; }

        public event EventHandler OnDone;

        public void Wait(int seconds)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(Math.Max(0, seconds)) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                OnDone?.Invoke(this, EventArgs.Empty);
            };
            timer.Start();
        }
    }
}
