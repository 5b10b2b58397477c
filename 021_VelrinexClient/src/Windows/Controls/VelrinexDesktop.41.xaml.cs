#pragma warning disable CS8618
using ActiproSoftware.Windows.Controls;
using DevExpress.Xpf.Bars;
using Velrinex.Client.Common;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Window = System.Windows.Window;

namespace Velrinex.Client.Windows.Controls;
public partial class VelrinexDesktop : UserControl , IWpfParent, IParent, IDisposable, ISpinningWheelContainer
{
		private async Task SelectGroupItem(object sender)
		{
			if (sender is DesktopGroupItem dgi)
			{
				// The active item is hidden before the selection moves, so the old item is gone
				// before the new group shows.
				await DesktopHideActiveItem();
				if (DesktopMenu.SelectedItem != null)
				{
					DesktopMenu.SelectedItem.IsSelected = false;
				}
				DesktopMenu.SelectedItem = dgi;
				dgi.BringIntoView();
				dgi.IsSelected = true;
			}
		}

		/// <summary>
		/// The field name is not used as a column: "DESKTOP_KEY" returns the key itself without a
		/// server call, and any other name reads the "Setting" column for this desktop's key.
		/// </summary>
		public async Task<string> getSettings(string fieldName)
		{
			if (fieldName == "DESKTOP_KEY")
			{
				return GetDesktopKey(null);
			}
			cFieldNames fields = new ();
			fields.Add("Setting");
			var dtSetting  = new ServerConnectorDataTable(SERVERCONNECTOR_Desktop, DB_DESKTOP, fields);
			var filter = new cFilter();
			filter.Comparisons.Add(new cFilterComparison("DESKTOP_KEY", eFieldComparison.Equal, GetDesktopKey(null)));
			await dtSetting.Open(filter, null);
			// With no row stored for the key, the result is an empty string, never null.
			if(dtSetting.Rows.Count > 0)
			{
				var setting = dtSetting.Rows[0][0, "Setting"].ToString()!;
				return setting;
			}
			return string.Empty;
		}

		public async Task<VelrinexBoxes?> GetBoxes()
		{
			// The loop only ever handles the first boxes panel; it wires its owner, registers and
			// loads it, then returns. None found gives null.
			foreach(var item in GridDesktop.Children.OfType<VelrinexBoxes>())
			{
				GetBoxesContainer(item).Owner = ParentWindow;
				RegisterBoxes(item);
				await LoadBoxes(item, false);
				return item;
			}
			return null;
		}

		public async Task<VelrinexDashboardOld?> GetDashboard()
		{
			// An existing dashboard on the grid is returned as is; only when none exists is one
			// created in the main editor.
			foreach(var item in GridDesktop.Children.OfType<VelrinexDashboardOld>())
			{
				return item;
			}
			return await CreateDashboardInMainEditor(true);
		}
}
