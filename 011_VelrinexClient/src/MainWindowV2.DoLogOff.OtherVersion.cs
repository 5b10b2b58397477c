using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Properties;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client
{
    /// <summary>
    /// Interaktionslogik für MainWindowV2.xaml
    /// </summary>
    public partial class MainWindowV2 : Window, IMainWindowV2
    {
		/// <summary>
		/// Runs as async void, so callers cannot await it and an exception escaping here would not
		/// reach them; each phase therefore catches and logs its own failures.
		/// </summary>
		public async void DoLogOff(bool force = true)
		{
			this.LogInfo("Abmelden gestartet", null, "mwv2.do.log.10341");
			IServerConnector connector = this.Connector;
			// The user name is read before the connector is disposed, because the local cache is
			// cleared with it at the end.
			string userName = connector == null ? null : connector.UserName;
			try
			{
				// The hasSavedLayout flag marks an active login; without it nothing is torn down
				// and the login screen is not shown.
				if (!this.hasSavedLayout)
				{
					this.LogInfo("Abmelden nicht möglich, keine Anmeldung aktiv", null, "mwv2.do.log.10341");
					return;
				}
				// These flags are set before the check below; if sign-out is cancelled, nothing
				// shown here resets them.
				ApplicationState.IsLoggingOff = true;
				ApplicationState.IsForcedLogOff = force;
				if (this.dockControl == null)
				{
					return;
				}
				this.HideFaultReports();
				// Dashboards are suspended before the confirmation so they stay idle while the
				// user decides.
				foreach (VelrinexDashboard dashboard in this.dockControl.Items.OfType<DocumentPanel>()
					.Where(page => page.Content is VelrinexDesktop)
					.Select(page => (VelrinexDesktop)page.Content)
					.Select(desktop => desktop.ActiveDashboard))
				{
					dashboard.Suspend();
				}
				if (!await this.PromptLogoffAsync())
				{
					// The same query is repeated so every dashboard suspended above is resumed
					// when sign-out is refused.
					foreach (VelrinexDashboard dashboard in this.dockControl.Items.OfType<DocumentPanel>()
						.Where(page => page.Content is VelrinexDesktop)
						.Select(page => (VelrinexDesktop)page.Content)
						.Select(desktop => desktop.ActiveDashboard))
					{
						dashboard.Resume();
					}
					this.LogInfo("Abmelden abgebrochen", null, "mwv2.do.log.10341");
					return;
				}
				this.hasSavedLayout = false;
				this.LoginInfoHandler.Current.IsActive = false;
				this.LoginInfoHandler.Reset();
				this.CloseAllDocuments();
				VelrinexDesktop activeDesktop = this.ActiveDesktop;
				if (activeDesktop != null)
				{
					activeDesktop.CloseConnections();
				}
				// The server is told about the sign-out before the connector is disposed.
				await this.Connector.LogOffAsync();
				IServerConnector serverConnector = this.Connector;
				if (serverConnector != null)
				{
					serverConnector.Dispose();
				}
				IndexManager.Shutdown();
				this.pluginLoader.UnloadPlugins();
			}
			catch (Exception e)
			{
				this.LogError("Fehler beim Abmelden vom Server", e, "mwv2.do.log.10341");
				if (Settings.Default.ShowFaultReports)
				{
					this.ShowFaultReport(e, "Error", false, LogLevel.Error, "mwv2.do.log.10341");
				}
			}
			// The user and session are cleared even when teardown above failed part way.
			this.CurrentUser = null;
			this.CurrentSession = null;
			try
			{
				this.hasSavedLayout = false;
				this.activeClientInfo = null;
				this.CurrentUser = null;
				this.CurrentSession = null;
				this.CurrentServer = null;
				this.statusTextBlock.Text = string.Empty;
				this.pluginLoader = null;
				this.IsLoggedIn = false;
				this.ClearLoginState();
				this.UpdateJumpList(new WindowButtonsUpdateParams
				{
					HasClosingButtons = false,
					HasMailFaxButtonAfterClosingButton = true
				});
			}
			catch (Exception e)
			{
				this.LogError("Fehler beim Abmelden vom Server", e, "mwv2.do.log.10341");
				if (Settings.Default.ShowFaultReports)
				{
					this.ShowFaultReport(e, "Error", false, LogLevel.Error, "mwv2.do.log.10341");
				}
			}
			// The cache is cleared in its own try so a failure in the state reset above still lets
			// the login screen show.
			try
			{
				LocalCache.Clear(userName);
				this.InitializeLoginView();
			}
			catch (Exception e)
			{
				this.LogError("Fehler beim Abmelden vom Server", e, "mwv2.do.log.10341");
				if (Settings.Default.ShowFaultReports)
				{
					this.ShowFaultReport(e, "Error", false, LogLevel.Error, "mwv2.do.log.10341");
				}
			}
			this.LogInfo("Abmelden beendet", null, "mwv2.do.log.10341");
		}

		internal async Task ChangeClient()
		{
			// reset login
			VelrinexServiceHelpers.VelrinexServices.Instance.ResetLogin();
		}

		internal async Task ShowServerSettings()
		{
#if RELEASE
			bool showServerPreferences = false;
#else
			bool showServerPreferences = true;
#endif

			Window host;

			RibbonTabActions ribbonManager = (RibbonTabActions) DataContext;
			if (ribbonManager != null && ribbonManager.ActiveView != null)
			{
				host = ribbonManager.ActiveView as Window;
			}
			else
			{
				host = this;
			}

			Velrinex.Client.Windows.Dialogs.ServerSettings dialog = new Velrinex.Client.Windows.Dialogs.ServerSettings();
			dialog.Owner = host;
			dialog.ShowServerPreferences = showServerPreferences;

			var result = dialog.ShowDialog();

			if (result.HasValue && result.Value == true)
			{
				await Task.Run(() =>
				{
					// reset login
					VelrinexServiceHelpers.VelrinexServices.Instance.ResetLogin();
				});
			}
		}
	}
}
