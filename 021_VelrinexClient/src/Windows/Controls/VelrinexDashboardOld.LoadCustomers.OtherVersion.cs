/*
 * Loads data for the customer and customer-group tables and loads a saved pivot design by its
 * guid. Each table loader clears its own table, then awaits the data load and the view refresh.
 * The design loader reads the design's name and description from the first matching row, disables
 * the pivot grid, then has the connector load the design file.
 */
using DevExpress.Xpf.PivotGrid;
using Microsoft.Win32;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics.Interfaces;
using Velrinex.Client.Windows.Dialogs;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDashboardOld
        : UserControl, IDisposable
    {
        // . methods -------------------------
      

        private async void LoadCustomerGroups()
        {
            ClearTable(tbCustomerGroups);
            await LoadData();
            await UpdateView();
        }

        /// <summary>
        /// Being async void, callers cannot await this method or catch its exceptions.
        /// </summary>
        private async void LoadCustomers()
        {
            ClearTable(tbCustomers);
            await LoadData();
            await UpdateView();
        }

        private async Task LoadDatadesign(string designGuid)
        {
            ServerConnectorDataTable tmp = new ServerConnectorDataTable(Connector, "DESIGN_TABLE", (cFieldNames)null);

            cFilter Filters = new cFilter();
            Filters.Comparisons.Add(new cFilterComparison(ClassNameHelper.Dq13FIskFFj(cClientCustomers.GUID), eFieldComparison.Equal, designGuid));

            // Nothing is passed as the second argument to Open, so only the guid filter shapes the
            // query.
            await tmp.Open(Filters, null);

            // If no row matches the guid, the name, description and grid state stay unchanged and
            // no design is loaded.
            if (tmp.Count > 0)
            {
                // Only the first row is read, even if several rows match.
                DesignName = Convert.ToString(tmp.First()["DESIGN_NAME"]);
                DesignDescription = Convert.ToString(tmp.First()["DESIGN_DESCRIPTION"]);
                // The grid is disabled before the design loads and is not re-enabled in this
                // method.
                pivotGridControl1.IsEnabled = false;

                await Connector.LoadDesign(DesignFolder, true, true, "DESIGN_FILE", DesignUser, designGuid);
            }
        }
    }
}
