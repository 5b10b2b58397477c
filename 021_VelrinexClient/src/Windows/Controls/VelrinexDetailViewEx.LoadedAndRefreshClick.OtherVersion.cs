/*
 * Forwards the detail view's load, refresh and action-button events to async worker methods,
 * catching every exception so none escapes an async void handler. Load and refresh run through
 * LoadingIndicator, whose busy state also keeps a second refresh from starting.
 */
using DevExpress.XtraScheduler;
using global::Common.Logging;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Types;
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
	{
		private async void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				await LoadingIndicator.RunAsync(LoadAsync);
			}
			catch (Exception exception)
			{
				this.LogException(exception, null, true, LogLevel.Error, "while loading velrinex detail view");
			}
		}

		private async void ButtonRefresh_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// A refresh requested while a load or refresh is still busy is logged and dropped,
				// not queued.
				if (LoadingIndicator.IsBusy)
				{
					this.LogInfo("refresh is already running", null, "while refreshing detail view");
					return;
				}
				await LoadingIndicator.RunAsync(() => RefreshAsync(sender), true);
			}
			catch (Exception exception)
			{
				this.LogError(exception, "while refreshing detail view");
				// Only refresh failures are also shown to the user, with the exception message
				// placed into the translated text.
				VelrinexMessageBox.Show(string.Format(Translations.detailView_refreshError, exception.Message), DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
		}

		private async void ButtonAction_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Runs outside LoadingIndicator, so it shows no busy state and is not blocked by a
				// running refresh.
				await ExecuteButtonActionAsync(sender);
			}
			catch (Exception exception)
			{
				this.LogException(exception, null, true, LogLevel.Error, "while executing button action");
			}
		}
	}
}
