using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.Login.Desktop;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Controls.Version_2.UserAccount;
using Velrinex.Types;

namespace Velrinex.Client;

public partial class MainWindowV2 : Window, IMainWindowV2
{
    private void OnWindowLoaded2(object sender, RoutedEventArgs e)
    {
        // With no saved layout the window opens maximized and skips the position restore and
        // screen check entirely.
        var windowSettings = LocalSettings.Instance.Settings.WindowSettings;
        if (windowSettings == null)
        {
            IsMaximized = true;
            return;
        }

        Top = GetAppliedWindowDimension(windowSettings.Top, nameof(Top));
        Left = GetAppliedWindowDimension(windowSettings.Left, nameof(Left));
        Width = GetAppliedWindowDimension(windowSettings.Width, nameof(Width));
        Height = GetAppliedWindowDimension(windowSettings.Height, nameof(Height));
        PositionOnScreen();

        // The size check uses the saved values, not the clamped ones, so a saved 350x250 window
        // opens maximized even though it was restored first.
        if (windowSettings.IsMaximized || windowSettings.Width < 400 || windowSettings.Height < 300)
        {
            IsMaximized = true;
        }
    }

    /// <summary>
    /// Negative saved values are logged and clamped to 0; any other value, however large, passes
    /// through unchanged.
    /// </summary>
    private double GetAppliedWindowDimension(double value, string propertyName)
    {
        if (value < 0)
        {
            this.LogError($"The dimension {propertyName} has the value {value} but cannot be negative. Set to {0}");
            return 0;
        }
        return value;
    }

    internal async Task HandleExpiredPassword(string userName)
    {
        // The form is shown through the dispatcher so it runs on the UI thread even when called
        // from a background login task.
        await Dispatcher.Invoke(async () => await ShowPasswordForm(userName));
    }

    internal void BackToLoginScreen(ExpiredPasswordChangeControl expiredPwControl)
    {
        GridMain.Children.Remove(expiredPwControl);
        this.CloseLoadingAnimation();
    }

    internal async Task LoginWithChangedPassword(ExpiredPasswordChangeControl expiredPwControl, string password)
    {
        await InitializeForEnteredPassword(expiredPwControl, password);
    }

    /// <summary>
    /// Shows the form for changing the user's expired password over the login view; Back returns
    /// to the login, saving signs in with the new password (Initialize).
    /// </summary>
    private async Task ShowPasswordForm(string userName)
    {
        var expiredPwControl = new ExpiredPasswordChangeControl(BackToLoginScreen, Initialize);
        GridMain.Children.Add(expiredPwControl);
        await expiredPwControl.ShowAsync(Connector, userName);
    }

    /// <summary>
    /// The password was changed: the form gives way to the login view, which signs in again with
    /// the new password and goes on like any login (to the desktop, or the error it shows).
    /// </summary>
    private async Task InitializeForEnteredPassword(ExpiredPasswordChangeControl expiredPwControl, string password)
    {
        BackToLoginScreen(expiredPwControl);
        await loginWindow.LoginWithPassword(password);
    }

    /// <summary>
    /// Ctrl+1 activates the first desktop tab of the dock layout, Ctrl+2 the second; without such
    /// a tab nothing happens.
    /// </summary>
    private void SelectFirstDesktop()
    {
        SelectDesktopTab(0);
    }

    private void SelectSecondDesktop()
    {
        SelectDesktopTab(1);
    }

    private void SelectDesktopTab(int index)
    {
        var panel = dockControl?.Items.OfType<DevExpress.Xpf.Docking.DocumentPanel>().ElementAtOrDefault(index);
        if (panel != null)
            dockControl.Activate(panel);
    }

    /// <summary>
    /// Only corrects a single-screen setup; with several screens a saved left edge past the first
    /// screen may be valid.
    /// </summary>
    private void PositionOnScreen()
    {
        if (System.Windows.Forms.Screen.AllScreens.Count() != 1)
        {
            return;
        }

        System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(this).Handle);
        // A window whose left edge starts beyond the screen width is pulled back so its right edge
        // lines up with the screen's right edge, e.g. width 1920 and ActualWidth 800 gives Left
        // 1120.
        if (Left >= screen.Bounds.Width)
        {
            Left = screen.Bounds.Width - ActualWidth;
        }
    }
    
    #region Hot keys

    private void HandleTreeKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Handled)
        {
            return;
        }

        if (e.Key != Key.F12)
        {
            return;
        }

        // On a grid or detail view, F12 shows the selected details and leaves the event unhandled
        // so other handlers still see it.
        if (ActiveDesktop.MainContent is VelrinexGrid || ActiveDesktop.MainContent is VelrinexDetailViewEx)
        {
            ActiveDesktop.ShowSelectedDetails();
            return;
        }

        if (ActiveDesktop.ActionsApp == null)
        {
            return;
        }

        ActiveDesktop.StartAppAction.Invoke(this, new StartAppEventArgs("AppInfo"));
        e.Handled = true;
    }
    
    private void HandleShortcutKeyDown(object sender, KeyEventArgs e) {
        switch (e.Key)
        {
          case Key.Return:
            if (GridSettings.Visibility == Visibility.Visible
                && !string.IsNullOrEmpty(TextBoxUsernameSettings.Text)
                && !string.IsNullOrEmpty(TextBoxPasswordSettings.Password))
            {
                SyncLoginCredentials(null, new RoutedEventArgs());
            }
            break;
          case Key.D1:
            // Ctrl+1 and Ctrl+2 are skipped while Alt is down, so AltGr combinations, which report
            // Ctrl and Alt, still reach the focused control.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.LeftAlt) && !Keyboard.IsKeyDown(Key.RightAlt))
            {
                e.Handled = true;
                SelectFirstDesktop();
            }
            break;
          case Key.D2:
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.LeftAlt) && !Keyboard.IsKeyDown(Key.RightAlt))
            {
                e.Handled = true;
                SelectSecondDesktop();
            }
            break;
          case Key.F11:
            e.Handled = true;
            FullscreenMode = !FullscreenMode;
            break;
        }
    }

    #endregion
    
    /// <summary>
    /// The window's maximized state as a flag, as the saved layout keeps it.
    /// </summary>
    private bool IsMaximized
    {
        get => WindowState == WindowState.Maximized;
        set => WindowState = value ? WindowState.Maximized : WindowState.Normal;
    }

    /// <summary>
    /// Closes the wait dialog when one was opened; before the first login there is none.
    /// </summary>
    private void CloseLoadingAnimation()
    {
        waitDialog?.Close();
    }

    private void InitializeLoginView()
    {
        // The window stays disabled until the login view enables it.
        this.IsEnabled = false;
        // The saved logins (server address, port, user) the login view starts from; the file
        // sits beside the connector's login data.
        this.LoginInfoHandler = new LoginInfoHandlerDesktop(
            Velrinex.Client.Common.IO.Factory.CreateDirectoryHandler().GetAppDataVelrinexDirectory() + "ClientSettings.xml");
        this.LoginInfoHandler.ReadData();
        // The language and sign-in mode boxes are filled before the login view applies the saved
        // login to them (its language and authentication type).
        this.LoadLanguages();
        this.PopulateLanguageCombo();
        this.PopulateAuthenticationModes();
        this.loginWindow = new VelrinexLogin(this);

        GridMain.Children.Add(this.loginWindow);
        this.Title = "Login";
        this.CloseLoadingAnimation();
    }
}
