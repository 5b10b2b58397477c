/*
 * Runs the Windows-authentication login for the login control. It reads the server and port,
 * builds an AuthInfo in Windows mode, and passes it to a shared routine. That routine disables the
 * login button, awaits DoLogin, selects the active client and calls OnLoginSucceeded. Port and
 * login failures are logged and shown in TextBlockError. On load the control invalidates the
 * cached login info, and with auto-login set it hooks SelectLastServer to ServersLoaded and
 * connects at once.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Version_2.Login;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client
{
	/// <summary>
	/// Interaction logic for VelrinexLogin.xaml
	/// </summary>
	public partial class VelrinexLogin : UserControl
	{
		#region VelrinexLogin

		private async Task ConnectWithWindowsAuthentication()
		{
			// The selected login entry's address wins; the combo box text is used only when no
			// entry is selected.
			string server = this.selectedLoginInfo?.ServerAddress ?? this.mainWindow.ComboBoxServer.Text;
			// Int32.Parse throws if the port box is empty or not numeric. This happens before the
			// login try block, so the error is caught here and shown in TextBlockError.
			int port;
			try
			{
				port = Int32.Parse(this.mainWindow.TextBoxPort.Text);
			}
			catch (Exception ex)
			{
				this.LogError(ex, "Unexpected Login error");
				this.TextBlockError.Visibility = Visibility.Visible;
				this.TextBlockError.Text = ex.Message;
				return;
			}

			AuthInfo authInfo = new AuthInfo();
			authInfo.AuthMode = AuthMode.WindowsAuthentication;

			await this.DoLoginAndHandleExceptions(server, port, authInfo);
		}

		private async Task DoLoginAndHandleExceptions(string server, int port, AuthInfo authInfo)
		{
			// Cleared before the attempt, so a login that throws leaves the state disconnected.
			ConnectionState.IsConnected = false;

			try
			{
				this.ButtonLogin.IsEnabled = false;
				this.ButtonLogin.Cursor = Cursors.Wait;
				this.ButtonLogin.IsEnabled = false;
				this.SetIsBusy(this.ButtonLogin);

				// Only username/password logins copy credentials into the settings boxes and save
				// them; this Windows path skips the block.
				if (authInfo.AuthMode == AuthMode.UserNameAndPassword)
				{
					this.mainWindow.TextBoxUsernameSettings.Text = authInfo.UserName;
					this.mainWindow.TextBoxPasswordSettings.Password = SecurityExtensions.SecureStringToString(authInfo.Password);
					this.SaveSettings();

					// The connection is reset only from the second credential login on, because
					// the flag is set true after the first.
					if (this.CheckForCredentials)
					{
						this.mainWindow.ResetConnection();
					}
					this.CheckForCredentials = true;
				}

				Guid? clientGuid = null;
				try
				{
					// If CompanyClient is not a valid GUID string, the error is only logged,
					// clientGuid stays null and login goes on.
					clientGuid = new Guid(this.mainWindow.LoginInfoHandler.Selected.CompanyClient);
				}
				catch (Exception)
				{
					this.LogError("The client GUID could not be read", null, "Unexpected Login error");
				}

				await this.DoLogin(
					server: server,
					port: port,
					authInfo: authInfo,
					clientGuid: clientGuid);

				IActiveClientInfo activeClientInfo = this.mainWindow.Connector.GetActiveClientData();
				// When no active client is returned, no client is selected, but the login still
				// counts as succeeded.
				if (activeClientInfo != null)
				{
					this.mainWindow.SelectClient(activeClientInfo.ShortName);
				}
				this.OnLoginSucceeded();
			}
			catch (Exception ex)
			{
				this.LogError(ex, "Unexpected Login error");
				this.TextBlockError.Visibility = Visibility.Visible;
				this.TextBlockError.Text = ex.Message;
				// The cached login info is invalidated and the button re-enabled so the user can
				// retry.
				this.mainWindow.LoginInfoHandler.InvalidateActualCopy();
				this.ButtonLogin.IsEnabled = true;
				this.ButtonLogin.Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Shows on the button that a login runs, with the text the login button shows meanwhile.
		/// </summary>
		private void SetIsBusy(VelrinexButton button)
		{
			button.Content = Properties.Resources.Login2;
		}

		#endregion

		#region events

		private async void VelrinexLogin_Loaded(object sender, RoutedEventArgs e)
		{
			this.mainWindow.LoginInfoHandler.InvalidateActualCopy();

			if (this.mainWindow.LoginInfoHandler.ClientSettingsXml.AutoLogin)
			{
				ServerListManager.ServersLoaded += this.SelectLastServer;
				await this.ConnectWithWindowsAuthentication();
			}
		}

		#endregion
	}
}
