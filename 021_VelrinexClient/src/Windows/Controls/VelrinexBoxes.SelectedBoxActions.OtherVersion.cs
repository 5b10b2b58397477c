/*
 * Acts on the boxes selected in this control: deleting one after confirmation, opening one for
 * editing, or filtering by lookup text. Delete and edit return false when nothing is selected and
 * otherwise use only the first selected guid. Deletion opens a server-backed table filtered to
 * that guid, deletes the matching row, then refreshes the boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.ServerConnector;

using Velrinex.Database;
using System.Windows.Documents;

using Velrinex.Client.Common.IO;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer
	{
		public async Task<bool> DeleteSelectedBox()
		{
			List<string> lstGuids = GetSelectedGuids();
			if (lstGuids.Count <= 0)
				return false;

			// Any answer other than Yes, including Cancel, returns false.
			if (VelrinexMessageBox.Show(Properties.Resources.DeleteBoxQuestion, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
				return false;

			try
			{
				ServerConnectorDataTable oTable = new ServerConnectorDataTable(Connector, "");
				cFilter oFilter = new cFilter();
				oFilter.Comparisons.Add(new cFilterComparison("", Velrinex.Types.eFieldComparison.Equal, lstGuids[0]));
				await oTable.Open(oFilter, null);

				// If no row matches, nothing is deleted, yet the boxes are still refreshed and
				// true is returned.
				if (oTable.Data.Rows.Count > 0)
					await oTable.DeleteAsync(oTable.CurrentRow[""].Value);

				await RefreshBoxes();
				return true;
			}
			catch (Exception ex)
			{
				// Failures are logged and shown, then the method returns false.
				LogError(ex, "");
				VelrinexMessageBox.Show(Properties.Resources.DeleteBoxError + ex.Message, DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
			}
			return false;
		}

		public async Task<bool> EditSelectedBox()
		{
			List<string> lstGuids = GetSelectedGuids();
			if (lstGuids.Count > 0)
			{
				VelrinexObject oObj = new VelrinexObject("", "", Desktop.Connector.GetTableDefinition(""), true, lstGuids[0]);
				await Desktop.OpenObject(oObj);
				return true;
			}
			return false;
		}

		public async Task PerformLookupFilter(string filtertext)
		{
			StoreFilterText = filtertext;
			await ApplyFilter();
		}
	}
}
