/*
 * Opens user-account settings and plugin controls as elements of the desktop.
 * CreateUserAccountControl checks the connector's permission, sets the tab header, swaps the
 * current element for a new settings control, initializes it against the connector and clears
 * PendingElement. AddUserControl may swap the given control for a cached one, then, when
 * case_ui.Current is set, integrates it through FormControlManager and embeds it in a selected tab
 * of ControlCenter.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Desktop;
using DevExpress.XtraScheduler;
using Velrinex.Client.Windows.Helpers;
using DevExpress.Xpf.Bars;
using System.Windows.Controls.Primitives;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Parsing;
using System.Net.Mail;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using DevExpress.Mvvm;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Windows.Controls.Version_2.UserSettings;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaction logic for VelrinexDesktop.xaml
	/// </summary>
	public partial class VelrinexDesktop : UserControl, IWpfParent
	{


#pragma warning disable CA1822 // Member als statisch markieren
		public async Task<UserAccountSettingsControl> CreateUserAccountControl(bool verifyOldPassword = false, string? userName = null, string? userId = null)
#pragma warning restore CA1822 // Member als statisch markieren
		{
			// A forced password verification skips the permission check, so the settings still
			// open when the connector disallows account settings.
			if (!Connector.AllowUserAccountSettings && !verifyOldPassword)
			{
				VelrinexMessageBox.Show(Properties.Resources.UserAccountSettingsNotAllowed, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
				// After the message, the active element is closed too, then null is returned.
				await CloseActiveElementAsync(false, true, false);
				return null;
			}

			var caption = userName != null
				? string.Concat(Properties.Resources.UserAccountSettingsCaption, "", userName)
				: Properties.Resources.UserAccountSettingsCaption;

			var args = new TabItemHeaderEventArgs();
			args.Header = caption;
			SetTabItemHeader(args);

			var userAccountSettings = new UserAccountSettingsControl(this);
			// The current element is cleared first, so the settings control takes its place
			// instead of stacking on it.
			ClearCurrentElement();
			await AddElement(userAccountSettings, caption, null, true);

			userAccountSettings.Focus();
			// Without an explicit userId, the active user's GUID from the connector is used.
			await userAccountSettings.InitializeAsync(Connector, userId ?? Connector.GetActiveUserData().GUID, verifyOldPassword);

			PendingElement = null;

			return userAccountSettings;
		}


		public async Task<IPluginObject?> AddUserControl(IPluginObject userControl,string caption)
		{
			return await AddUserControl(userControl, caption, false);
		}

#pragma warning disable CA1822 // Mark members as static
		public async Task<IPluginObject?> AddUserControl(IPluginObject userControl,string caption, bool disableCache)
#pragma warning restore CA1822 // Mark members as static
		{
			var parentPlugin = userControl.GetParentPlugin();

			if (!disableCache)
            {
				// The cache is keyed by the assembly-qualified type names of the parent plugin and
				// the control; a hit replaces the passed control, a miss keeps it.
				var cachedPlugin = PersistenceCenter.LoadPlugin(parentPlugin.GetType().AssemblyQualifiedName,
					userControl.GetType().AssemblyQualifiedName);

				if (cachedPlugin != null)
				{
					userControl = cachedPlugin;
				}
			}
			
			if (userControl != null)
			{

				if (case_ui.Current is not null)
				{

					var newForm = await AddIntegratedUserControl(FormControlManager,userControl, PublicConst.DefaultFormControlResizeBarOrientation);
					if (newForm is not null)
					{ 
						// The tab is captioned with the parent plugin's name, not with the caption
						// argument.
						var tab = EditorHelper.EmbedInTabItemControl(ControlCenter, newForm!, parentPlugin.Name,true);
						newForm.PluginTab = tab;
						ControlCenter.SelectedTabItem = tab;
						// The same tab is selected again after a four-second wait, so the returned
						// task completes only after that delay.
						await Task.Delay(4000);
						ControlCenter.SelectedTabItem = tab;
					}
						
				}

			}

			// The control, cached or passed, is returned even when no form or tab was created.
			return userControl;
		}

	}

}
