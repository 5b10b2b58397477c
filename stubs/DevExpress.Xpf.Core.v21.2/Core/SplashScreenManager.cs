// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the splash screen
// manager creates the splash window from the given factory, shows it and closes it again. It keeps
// no own thread; the window is shown on the calling thread.
using System;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public enum InputBlockMode
    {
        None,
        Owner,
        Window
    }

    public class SplashScreenManager
    {
        private readonly Func<object> createSplashScreen;
        private Window? splashScreen;

        private SplashScreenManager(Func<object> createSplashScreen, object? viewModel)
        {
            this.createSplashScreen = createSplashScreen;
            ViewModel = viewModel;
        }

        public object? ViewModel { get; }

        public static SplashScreenManager Create(Func<object> createSplashScreen, object? viewModel)
        {
            return new SplashScreenManager(createSplashScreen, viewModel);
        }

        public void Show(int startupDelay, int minimumShowDuration, Window? owner, WindowStartupLocation startupLocation, bool trackOwnerPosition, InputBlockMode inputBlock, int timeout)
        {
            if (splashScreen != null)
            {
                return;
            }

            splashScreen = createSplashScreen() as Window;
            if (splashScreen == null)
            {
                return;
            }

            if (owner != null)
            {
                splashScreen.Owner = owner;
            }
            splashScreen.WindowStartupLocation = owner == null && startupLocation == WindowStartupLocation.CenterOwner
                ? WindowStartupLocation.CenterScreen
                : startupLocation;
            if (ViewModel != null)
            {
                splashScreen.DataContext = ViewModel;
            }
            splashScreen.Show();
        }

        public void Close()
        {
            splashScreen?.Close();
            splashScreen = null;
        }
    }
}
