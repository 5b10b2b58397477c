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
	public async Task<IPluginObject> ShowIPluginObjectInTab(IPluginObject userControl, String caption, Boolean disableCache)
	{
		var that = this;
		IPluginObject result = userControl;
		// Only a UserControl that is also an IDesktopUserControl or IDesktopUserControlV2 can be
		// shown and activated; any other object gets null back.
		if (!(userControl is UserControl) || ((userControl is IDesktopUserControl) == false && (userControl is IDesktopUserControlV2) == false))
			return null;

		var isNewTab = true;
		try
		{
			// DatabaseObjectSelector instances always get a fresh tab, as does any call with
			// disableCache set.
			if (!(userControl is DatabaseObjectSelector.DatabaseObjectSelector) && !disableCache)
			{
				var cachedUserControl = await that.GetCachedUserControl(userControl) as IPluginObject;
				if (cachedUserControl != null)
				{
					isNewTab = false;
					// A cached view replaces the passed control, so callers must use the returned
					// object rather than their own.
					result = cachedUserControl;
				}
			}

			if (isNewTab)
			{
				await that.CreateNewElement(result as UIElement, caption, null, true);
			}

			if (result is IDesktopUserControl desktopUserControl)
			{
				desktopUserControl.Focus();
			}
			else if (result is IDesktopUserControlV2 desktopUserControlV2)
			{
				desktopUserControlV2.Focus();
			}

			if (isNewTab)
			{
				// The breadcrumb name comes from this desktop's ToString(), overwriting the
				// caption argument.
				caption = that.ToString();
				if (caption != null)
				{
					that.BreadCrumb.TagList.Add(new TagViewModel()
					{
						Identifier = that._backAndForwardIndex,
						Caption = caption
					});
				}
			}

			return result;
		}
		catch (Exception e)
		{
			var message = $"{that.GetType().Name}.ShowIPluginObjectInTab => Exception while creating user control clone";
			ClientMethods.ShowException(that, e, message);
			// Only ServerExceptionReinitialize is also written to the log; every failure is
			// shown and returns null.
			if (e is ServerExceptionReinitialize)
			{
				that.Log(e, message, false, LogLevel.Error);
			}
			return null;
		}
	}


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
		userMappingControl.Focus();
	}
}
