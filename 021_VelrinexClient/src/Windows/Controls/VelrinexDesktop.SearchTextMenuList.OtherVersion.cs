/*
 * Routes search-box edits to the active element and defers a grid refresh to the menu's selection
 * change. The text handler filters a dashboard or menu and refreshes grid quick search. It then
 * either clears the filter on empty text or restarts the refresh timer and sets isInitialized. The
 * selection handler stops refreshTimer and runs ExecuteAsync only when that flag is set and a grid
 * is active, clearing the flag first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// The base control used by the client to provide a desktop.
	/// </summary>
	/// <remarks>Dashboards and DetailView Windows will be embedded in this Control.</remarks>
	public partial class VelrinexDesktop:
		UserControl,
		Desktop.IWpfParent
	{
		#region methods - events

		/// <summary>
		/// Pass the search text on to the active dashboard, grid or menu.
		/// </summary>
		private async void TextBoxSearchOnTextChangedEvent(object sender, RoutedEventArgs e)
		{
			try
			{
				// Nothing is filtered unless focusing is set; only the search box visibility below
				// is still updated.
				if (focusing)
				{
					CancelPendingSearch();

					VelrinexDashboard dashboard = ActiveElement as VelrinexDashboard;

					if (dashboard != null)
					{
						dashboard.FilterText = TextBoxSearchV2.Text;
					}

					if (ActiveElement is IDesktop || ActiveElement is VelrinexDetailViewEx)
					{
						(ActiveElement as VelrinexGrid)?.ResetQuickSearch();

						VelrinexDetailViewEx viewer = ActiveElement as VelrinexDetailViewEx;

						if (viewer?.ActiveControl is VelrinexGrid)
						{
							((VelrinexGrid) viewer.ActiveControl).RefreshQuickSearch();
						}

						// A negative CompareSearchText result only filters the menu; no refresh is
						// marked pending.
						if (CompareSearchText(ActiveTextBoxSearch.Text.Trim()) < 0)
						{
							DesktopMenu menu = ActiveElement as DesktopMenu;

							if (menu != null)
							{
								await menu.FilterAsync(ActiveTextBoxSearch.Text, false);
							}
						}
						else if (IsFilterActive && string.IsNullOrEmpty(ActiveTextBoxSearch.Text))
						{
							// Empty text with an active filter clears the search as if the clear
							// button were clicked, then empties TextBoxSearchV2.
							ButtonClearSearchOnClick(null, null);

							TextBoxSearchV2.SetSafeValue(null);
						}
						else
						{
							DesktopMenu menu = ActiveElement as DesktopMenu;

							if (menu != null)
							{
								await menu.FilterAsync(ActiveTextBoxSearch.Text, false);
							}

							RestartRefreshTimer();

							// a refresh of the active grid is pending now
							isInitialized = true;
						}

						UpdateSearchButtons();
					}
				}

				TextBoxSearch.Visibility = SearchBoxVisibility;
			}
			catch (Exception exception)
			{
				// Exceptions are logged rather than rethrown, since an async void handler has no
				// caller to receive them.
				this.LogError(exception, "Error while filtering the desktop.");
			}
		}

		private async void ListBoxMenuOnSelectionChanged(object sender, RoutedEventArgs e)
		{
			refreshTimer.Stop();

			if (!isInitialized)
			{
				return;
			}

			VelrinexDetailViewEx viewer = ActiveElement as VelrinexDetailViewEx;

			if (!(ActiveElement is VelrinexGrid) && !(viewer?.ActiveControl is VelrinexGrid))
			{
				return;
			}

			// Cleared before the await, so a further selection change during ExecuteAsync returns
			// early instead of starting a second run.
			isInitialized = false;

			try
			{
				await CallWithLockIfFree(ExecuteAsync, true);
			}
			catch (Exception exception)
			{
				this.LogException(exception, null, true, LogLevel.Error, "Error showing next VelrinexWindow.");
			}
		}
		#endregion
	}
}
