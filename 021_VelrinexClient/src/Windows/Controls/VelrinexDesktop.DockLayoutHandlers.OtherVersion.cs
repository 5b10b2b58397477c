/*
 * Handles two desktop events: a grid's detail-view event binds the calendar, fetches the detail
 * design on a worker thread and builds the view inside CallWithLockIfFree, while a dock layout
 * change runs PersistAsync through the same call. Both handlers are async void, so each catches
 * and logs its own exceptions.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using LogLevel = Common.Logging.LogLevel;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop: UserControl, IParent, ISpinningWheelContainer
	{
		private async void VelrinexGrid_DetailViewCreated(object sender, GridDetailObjectEventArgs e)
		{
			try
			{
				this.LogDebug("Detailansicht wurde erzeugt");
				e.BindCalendar(this);

				Task NewTaskMethod()
				{
					return this.CallWithLockIfFree(async () =>
					{
						IObjectDesignSetting newSetting = null;

						// The design lookup runs off the calling thread and hands its result back
						// through the captured local.
						await Task.Run(() => newSetting = this.GetDetailDesign(e.View));

						// With no design, no view is built and the locked call simply ends.
						if (newSetting == null) return;

						// The view is built on the UI thread while the busy indicator stays up
						// until the inner delegate finishes.
						var dv = MainWindow.ControlInitialization.CreateDetailView(e, newSetting);
						this.LogDebug($"Für den Master {dv.Name} wurden nachfolgende Detailansichten gebunden und eingestellt");
					}, true);
				}

				// The local function is only awaited when the event arguments allow a detail view.
				if (e.CanCreateDetailView())
					await NewTaskMethod();
			}
			catch (Exception ex)
			{
				this.LogError(ex);
			}
			finally
			{
				// Runs on every path, including skipped creation and logged failures.
				changeDetailMain(false);
			}
		}

		private async void DockLayoutManager_ItemChanged(object sender, DevExpress.Xpf.Docking.Base.ItemChangedEventArgs e)
		{
			try
			{
				await this.CallWithLockIfFree(PersistAsync, true);
			}
			catch (Exception ex)
			{
				this.LogError(ex);
			}
		}
	}
}
