#nullable disable
namespace Velrinex.Client
{
	public partial class MainWindowV2 : System.Windows.Window, Velrinex.Client.Windows.Controls.Desktop.IMainWindowV2, System.ComponentModel.INotifyPropertyChanged
	{
		private void HandleLoginMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			HideSettingsPanel();
			// Marking the event handled stops the mouse-down from reaching parent elements.
			e.Handled = true;
		}

		void HideSettingsPanel()
		{
			GridSettings.Visibility = System.Windows.Visibility.Collapsed;
			SettingsGridSplitter.Visibility = System.Windows.Visibility.Collapsed;
			// Shifting by minus the current left margin brings the login form's left margin back
			// to zero, undoing every drag adjustment made while the panel was open.
			AdjustLoginMargin(-loginWindow.Margin.Left);
			dragOffset = 0;
			// Column 2 goes back to Auto so it sizes to its content again and no longer keeps a
			// width set by dragging the splitter.
			GridMainNew.ColumnDefinitions[2].Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto);
		}

		private void SyncLoginCredentials(object sender, System.Windows.RoutedEventArgs e)
		{
			loginWindow.TextBoxUsername.Text = TextBoxUsernameSettings.Text;
			loginWindow.TextBoxPassword.Password = TextBoxPasswordSettings.Password;
			// The credentials are copied into the login form before saving, then the panel is
			// hidden.
			loginWindow.SaveSettings();
			HideSettingsPanel();
		}

		private void SelectTextBoxOnFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			(sender as System.Windows.Controls.TextBox).SelectAll();
		}

		private void NoOpHandler(object sender, System.Windows.RoutedEventArgs e)
		{
		}

		private void SelectPasswordOnFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			(sender as System.Windows.Controls.PasswordBox).SelectAll();
		}

		private void ApplyLanguageSelection(object sender, System.Windows.RoutedEventArgs e)
		{
			// A negative index means nothing is selected. The current language is then left as it
			// is, rather than falling back to the first one.
			if (ComboBoxLanguage.SelectedIndex < 0)
			{
				return;
			}
			Velrinex.Client.Common.Utils.Types.Language language = GetSelectedLanguage();
			Velrinex.Client.Windows.Basics.Texts.Texts.Language = language;
			Velrinex.Client.Common.Localization.ClientResources.Culture = language.GetCulture();
			loginWindow?.ApplyLanguage();
		}

		private void ApplyAuthenticationSelection(object sender, System.Windows.RoutedEventArgs e)
		{
			Velrinex.Client.Version_2.Login.AuthModeWrapper authMode = ComboBoxAuthentication.SelectedItem as Velrinex.Client.Version_2.Login.AuthModeWrapper;
			if (authMode == null)
			{
				return;
			}
			// Without a saved login (first start) there is none to keep the mode in yet; the login keeps
			// it with the login it saves.
			LoginInfoHandler.Selected?.AuthenticationType = authMode.Key;
			LoginInfoHandler.PersistData();
			// Windows AD sign-in takes no typed credentials, so the settings username and password
			// boxes are turned off for that mode only.
			bool credentialsEnabled = authMode.Key != Velrinex.Client.Version_2.Login.AuthModeWrapper.AuthModeAdWindows;
			TextBoxUsernameSettings.IsEnabled = credentialsEnabled;
			TextBoxPasswordSettings.IsEnabled = credentialsEnabled;
			// The login form may not exist yet when the selection first changes. The saved mode
			// and the settings boxes are updated before this check.
			if (loginWindow == null)
			{
				return;
			}
			loginWindow.EnableUsernameAndPasswordBox(credentialsEnabled);
		}

		private void SelectTextBoxOnKeyFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			(sender as System.Windows.Controls.TextBox).SelectAll();
		}

		internal void AfterSuccessfullyLogin()
		{
			Title = string.Format("{0} - {1}",
				Connector.LoginData.Server.Replace("<server-prefix>", string.Empty).Replace("<server-suffix>", string.Empty),
				Connector.LoginData.Username);
			hasSavedLayout = true;

			try
			{
				// The login counts as completed on the connector's login data (which the server
				// interface starts with LoginCompleted false). If the first call throws, a notice
				// box is shown and the mark is set again.
				int startupState = 1;
				Connector.LoginData.LoginCompleted = startupState == 1;
			}
			catch (System.Exception)
			{
				VelrinexMessageBox.Show(this, "Logindaten werden im Klartext in einer Datei (unverschlüsselt) gespeichert.", null, "Sicherheitshinweis");
				Connector.LoginData.LoginCompleted = true;
			}

			ShowDesktopAfterLogin();
		}

		/// <summary>
		/// The login view gives way to the dock layout: its first tab gets the first desktop on the
		/// signed-in connector, and the layout replaces the login view in the main grid.
		/// </summary>
		private async void ShowDesktopAfterLogin()
		{
			await ShowDockLayoutStart(false);
			OnMainGridLoaded(this, new System.Windows.RoutedEventArgs());
		}

		/// <summary>
		/// Handles the Loaded event of the main grid: the dock layout becomes the main grid's only
		/// child (clearing first, so it stays the only child even if Loaded fires more than once).
		/// </summary>
		private void OnMainGridLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			GridMain.Children.Clear();
			GridMain.Children.Add(dockControl.DockLayoutManager);
		}

		/// <summary>
		/// The background is the default one while no menu background colour is chosen (0); the
		/// info text is then written black, else white.
		/// </summary>
		private bool IsDefaultBackgroundColor()
		{
			return Velrinex.Client.Windows.Basics.LocalSettings.Instance.Settings.MenuBackgroundColor == 0;
		}

		protected virtual void OnBackgroundChanged(System.Windows.RoutedEventArgs e)
		{
			System.Windows.RoutedEventHandler handler = backgroundChangedHandler;
			if (handler != null)
			{
				handler(this, e);
			}
			if (infoTextBlock == null)
			{
				return;
			}
			infoTextBlock.Foreground = this.IsDefaultBackgroundColor() ? System.Windows.Media.Brushes.Black : System.Windows.Media.Brushes.White;
		}

		internal Velrinex.Client.Common.Utils.Types.Language GetSelectedLanguage()
		{
			if (ComboBoxLanguage.SelectedIndex < 0)
			{
				return languages[0];
			}
			return languages[ComboBoxLanguage.SelectedIndex];
		}

		public bool HideCaretEnabled
		{
			get
			{
				// The switch name has no leading dashes and is matched without regard to case.
				return System.Linq.Enumerable.Any(System.Environment.GetCommandLineArgs(), a => a.ToLower() == "disable_caret");
			}
		}

		public bool UseLocalPluginConfigEnabled
		{
			get
			{
				// Unlike the other switches, this one is matched with exact case.
				return System.Linq.Enumerable.Any(System.Environment.GetCommandLineArgs(), a => a == "--use_local_plugin_config");
			}
		}

		public bool UseLocalPluginsEnabled
		{
			get
			{
				return System.Linq.Enumerable.Any(System.Environment.GetCommandLineArgs(), a => a.ToLower() == "--use_local_plugins");
			}
		}

		/// <summary>
		/// Whether the tab control offers its context menu; DisableTabControlMenu turns it off.
		/// </summary>
		public bool TabControlContextMenuEnabled { get; set; } = true;

		void DisableTabControlMenu(object sender, System.Windows.RoutedEventArgs e)
		{
			TabControlContextMenuEnabled = false;
		}

		public DevExpress.Xpf.Bars.PopupMenu TabControlContextMenu
		{
			get
			{
				return popupMenu;
			}
			set
			{
				popupMenu = value;
			}
		}

		void AdjustLoginMargin(double ChangeX)
		{
			VelrinexLogin login = loginWindow;
			login.Margin = new System.Windows.Thickness(login.Margin.Left + ChangeX, login.Margin.Top, login.Margin.Right, login.Margin.Bottom);
		}

		void OnTabResizeDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
		{
			// dragOffset adds up every horizontal drag step. The login form moves the opposite way
			// by the same amount, so its left margin always stays at minus dragOffset.
			dragOffset += e.HorizontalChange;
			AdjustLoginMargin(-e.HorizontalChange);
		}

		private void OnLoginTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			if (loginWindow == null)
			{
				return;
			}
			loginWindow.ComboBoxServer_TextChanged(sender, e);
		}
	}
}
