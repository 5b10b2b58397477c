/*
 * Opens the Active Directory user mapping settings in a new desktop tab. It announces the header,
 * places a UserMappingControl owned by this desktop in the tab, loads it with the server Connector
 * and the given settings, and then focuses it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.AdminSettings;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop : UserControl, IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent
{


	[UsedByPlugins]
	public async Task OpenServerSettingsAdUserMapping(ActiveDirectorySettings adSettings)
	{
		var headerName = Properties.Resources.ActiveDirectoryUserMapping;
		var tabItemHeaderEventArgs = new TabItemHeaderEventArgs
		{
			Header = headerName
		};
		// The header event is raised before the tab exists, and loading starts only after the
		// control is in its tab.
		SetTabItemHeader(tabItemHeaderEventArgs);
		var userMappingControl = new UserMappingControl(this);
		await CreateNewElement(userMappingControl, headerName, null, true);
		await userMappingControl.ShowAsync(Connector, adSettings);
		// Focus is set only after ShowAsync completes, so it lands on the control once its content
		// is loaded.
		userMappingControl.Focus();
	}
}
