// Stand-in for the LoadingControl library (see LoadingControl.csproj): the small window shown
// while a job runs. It is a plain WPF window without content; Show and Close come from Window.
using System.Windows;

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
    }
}
