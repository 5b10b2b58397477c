/*
 * Filters the desktop menu by text and fetches matching data-source records without blocking the
 * UI. FilterAsync sets the shared isReady flag around a Filter call, and
 * FilterDatabaseObjectsAsync sets isLoading around a background query.
 */
using Velrinex.Client.Common.Utils;
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Velrinex.Forms;
using Velrinex.Types;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using System.Timers;
using Velrinex.Client.Common.ServerConnector;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Web;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, IDesktop
    {
		internal async Task FilterAsync(string filtertext, bool bFilterDatabaseObjects)
		{
			try
			{
				// isReady holds the caller's flag only while Filter runs, and the finally block
				// sets it back to true even if Filter throws.
				isReady = bFilterDatabaseObjects;
				await Filter(filtertext, null);
			}
			finally
			{
				isReady = true;
			}
		}
		private async Task FilterDatabaseObjectsAsync(string filtertext)
		{
			try
			{
				List<IObjectSearchRecord> dsobjects = null;

				isLoading = true;
				// The lookup runs on a thread-pool thread, so the UI stays responsive while it
				// waits.
				dsobjects = await Task.Run(() => Connector.GetFilteredRecordGUIDS(filtertext));
				isLoading = false;

				// Stale results are dropped. For example, if the query for "ab" returns after the
				// field changed to "abc", the texts differ and nothing is added.
				if ((this.SearchField.Text.Trim() == filtertext) && (dsobjects != null))
					AddDatasourceObjects(dsobjects);
			}
			catch (Exception ex)
			{
				// Errors are logged here and not rethrown.
				this.LogException(ex, "Fehler beim Aktualisieren der Auswahl!", true);
			}
		}
	}
}
