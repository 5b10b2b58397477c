using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DataLayer;

using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.LuaContainer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Logging;


using Velrinex.Types;

using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using global::Common.Logging;
using Velrinex.Client.Common.PluginAttribute;


namespace Velrinex.Client.Windows.Controls
{     
	/// <summary>
	/// main Startup View over all Controls
	/// </summary>
	public partial class VelrinexDesktop : UserControl, Controls.Desktop.IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, ISpinningWheelContainer
	{

		private async void CloseDesktopFrame(object sender, RoutedEventArgs e)
		{
			if (MainContent is LuaContainer.LuaContainer)
			{
				// A Lua page is a tab of the main window: its handler (the main window) closes the
				// tab. False is passed as the second event argument.
				closeDesktopHandler?.Invoke(this, new CloseDesktopEventArgs(this, false));
			}
			else
			{
				await CloseActualTab(true, false);
			}
		}

		[UsedByPlugins]
		public async Task RunOnDesktop(Func<Task> funcDoWhenUnlocked, Action funcDoWhenLocked = null)
		{
			try
			{
				if (MainContent is LuaContainer.LuaContainer container)
				{
					if (!(container.Content is Velrinex.Client.Common.Lua.UserInterface.IForm))
					{
						await funcDoWhenUnlocked();
						return;
					}
				}
				else
				{
					await funcDoWhenUnlocked();
					return;
				}
			}
			catch (Exception ex)
			{
				// Failures from either action are logged and not rethrown, so awaiting callers
				// never see them.
				this.LogException(ex, null, false, LogLevel.Info);
			}
		}

	}
}
