/*
 * Handles two desktop events: a changed search result, which runs a closure's load step under the
 * spinning wheel, and applied dashboard variables, which queue refresh requests for the current
 * main content. Both handlers are async void, so they catch and log exceptions themselves instead
 * of letting them escape to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using DevExpress.XtraScheduler;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
{
	private delegate void UiAction();

	private enum FilterMode
	{
		None,
		Filter = 2
	}

	private async void OnSearchResultChanged(SearchWaiter<VelrinexGrid>.RoutedEventArgsWithNewValue<VelrinexGrid> e)
	{
		// Bundles this desktop and the event args into a DesktopClosure so its LoadSearchAsync
		// method can be passed as a method group to RunWithSpinningWheelAsync.
		var scope = new DesktopClosure();
		scope.Desktop = this;
		scope.SearchArgs = e;
		this.LogDebug("Search started", null, nameof(OnSearchResultChanged));
		try
		{
			await RunWithSpinningWheelAsync(scope.LoadSearchAsync, true);
		}
		catch (Exception ex)
		{
			this.LogError(ex, nameof(OnSearchResultChanged));
		}
		this.LogDebug("Search finished", null, nameof(OnSearchResultChanged));
	}

	private async void OnDashboardVariablesApplied(object sender)
	{
		try
		{
			// Variable changes that arrive before the desktop is ready are dropped, not deferred.
			if (!IsDesktopReady)
			{
				return;
			}
			// The variables arrive as the sender; any other sender type ends the handler silently.
			var variables = sender as IEnumerable<DashboardVariableWithValueViewModel>;
			if (variables == null)
			{
				return;
			}
			this.LogDebug("Applying variables", null, nameof(OnDashboardVariablesApplied));
			// Reuses the sequence when it is already a list, so Any and First do not enumerate it
			// twice.
			var list = variables as IList<DashboardVariableWithValueViewModel> ?? variables.ToList();
			var grid = MainContent as VelrinexGrid;
			if (grid != null)
			{
				this.LogDebug("Queueing request", null, nameof(OnDashboardVariablesApplied));
				isSelectionLocked = true;
				RequestQueue.AddRequest(grid);
			}
			// For a detail view, the first variable's Target is queued rather than the view
			// itself; an empty list or a null Target queues nothing here.
			if (list.Any() && list.First().Target != null && MainContent is VelrinexDetailViewEx)
			{
				this.LogDebug("Queueing request", null, nameof(OnDashboardVariablesApplied));
				isSelectionLocked = true;
				RequestQueue.AddRequest(list.First().Target);
			}
			this.LogDebug("Variables applied", null, nameof(OnDashboardVariablesApplied));
		}
		catch (Exception ex)
		{
			this.LogError(ex, nameof(OnDashboardVariablesApplied));
		}
	}
}
