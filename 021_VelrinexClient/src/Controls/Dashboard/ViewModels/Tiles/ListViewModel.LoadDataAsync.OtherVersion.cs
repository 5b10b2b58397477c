/*
 * Awaits an optional server data-table task and passes its table to OnDataLoaded; a null task or
 * result is skipped silently, and exceptions are logged rather than rethrown.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Helpers;
using Common.Logging;

#pragma warning disable CA1416

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles {
	public partial class ListViewModel: RefreshableTileViewModel {
		private async Task LoadDataAsync(Task<ServerConnectorDataTable> dataTableTask) {
			try {
				if (dataTableTask != null) {
					// A fault in the server task is raised by this await and handled by the catch
					// below.
					var dataTable = await dataTableTask;
					if (dataTable != null) {
						OnDataLoaded(dataTable.Table);
						return;
					}
				}
			} catch (Exception ex) {
				this.Log(ex, ex.Message, true, LogLevel.Error, "DRL-0002");
			}
		}
	}
}
