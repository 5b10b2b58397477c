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
		/// <summary>
		/// Async void handler: every exception is caught below, so none reaches the dispatcher.
		/// </summary>
		private async void ForwardClick()
		{
			var context = new DesktopRunContext();
			context.Owner = this;
			context.Stopwatch = new Stopwatch();
			try
			{
				if (InputLocked())
				{
					this.LogInfo("Desktop is locked", null, nameof(ForwardClick));
				}
				else
				{
					await CallWithLockIfFree(context.RunRefreshAsync, true);
				}
			}
			catch (Exception ex)
			{
				context.Stopwatch.Stop();
				this.LogException(ex, null, true, LogLevel.Error, nameof(ForwardClick));
			}
			finally
			{
				// This runs on the locked path too, so a "refreshed" debug line is written even
				// when no refresh ran.
				context.Stopwatch.Stop();
				this.LogDebug($"Desktop refreshed in {context.Stopwatch.ElapsedMilliseconds}ms", null, nameof(ForwardClick));
			}
		}

		private async void CloseDesktopFrame(object sender, RoutedEventArgs e)
		{
			if (Content is LuaContainer.LuaContainer)
			{
				// Handlers are told before the window closes, so they still see the desktop open.
				// False is passed as the second event argument.
				closeDesktopHandler?.Invoke(this, new CloseDesktopEventArgs(this, false));
				WindowActions.Close();
			}
			else
			{
				await CloseActualTab(true, false);
			}
		}

		private async void RefreshClick()
		{
			try
			{
				if (InputLocked())
				{
					this.LogInfo("Desktop is locked", null, nameof(RefreshClick));
				}
				else
				{
					// Same lock guard as ForwardClick. Refresh runs only while unlocked.
					await CallWithLockIfFree(ReadStreamAsync, true);
				}
			}
			catch (Exception ex)
			{
				this.LogException(ex, null, true, LogLevel.Error, nameof(RefreshClick));
			}
		}

		[UsedByPlugins]
		public async Task RunOnDesktop(Func<Task> funcDoWhenUnlocked, Action funcDoWhenLocked = null)
		{
			try
			{
				var desktop = this;

				if (desktop is LuaContainer.LuaContainer)
				{
					if (!((desktop as LuaContainer.LuaContainer).LuaViewController.Script is ScriptLuaView))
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
