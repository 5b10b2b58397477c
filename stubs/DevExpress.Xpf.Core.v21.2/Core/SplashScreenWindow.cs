// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the splash screen
// window is a plain borderless WPF window.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class SplashScreenWindow : Window
    {
        public SplashScreenWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
        }
    }
}
