/*
 * Exports the pivot grid to a temporary file chosen from a popup menu and opens it, and reloads
 * the grid from the view model's refreshed data table. LoadData logs around the refresh, which
 * must finish before the grid is rebound and reloaded.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    /// <summary>
    /// Interaction logic for PivotGrid.xaml
    /// </summary>
    public partial class PivotGrid : UserControl, IPluginObject, IDesktopUserControlV2, IDesktopUserControlWithSettings, IReportUIGrid
    {
        private async void Report_RefreshDataMenuItemDoMethod(object sender, Velrinex.Forms.PopupMenuDoMethodEventArgs e)
        {
            string exportFolder = Path.Combine(Path.GetTempPath(), "PivotGridExport");
            // Creating the folder again is harmless if it already exists, so each export can call
            // this.
            Directory.CreateDirectory(exportFolder);
            DateTime requestStartTime = DateTime.Now;
            string timestamp = requestStartTime.ToString("yyyyMMdd_HHmmss");
            // The extension is the menu tag in lower case, so tag "Pdf" gives a name like
            // Report_yyyyMMdd_HHmmss.pdf, unique per second.
            string filePath = $"{exportFolder}\\Report_{timestamp}.{PopupMenu.GetReceivedTag(e).ToLower()}";

            string receivedEntityName = PopupMenu.GetReceivedTag(e);
            // Tags are matched case-sensitively against the three export formats.
            switch (receivedEntityName)
            {
                case "Xlsx":
                    {
                        PivotGridControl.ExportToXlsx(filePath);
                        break;
                    }
                case "Pdf":
                    {
                        PivotGridControl.ExportToPdf(filePath);
                        break;
                    }
                case "Csv":
                    {
                        PivotGridControl.ExportToCsv(filePath);
                        break;
                    }
            }

            FileHelper.OpenFile(filePath);
        }

        async Task CreateRefreshFieldsSection()
        {
            // The null-conditional call yields null when there is no view model, which ends the
            // method before the grid is touched.
            var refreshTableAsync = ViewModel?.RefreshDataTableAsync(false);
            if (refreshTableAsync == null)
                return;

            await refreshTableAsync;

            // The grid is rebound only after the table refresh has completed, so it sees the new
            // data.
            UpdateDataSource(ViewModel.DataTable);

            await PivotGridControl.ReloadDataAsync();
        }

        public async Task LoadData()
        {
            this.Log("Loading data started", null, "LoadData");

            await CreateRefreshFieldsSection();

            this.Log("Loading data finished", null, "LoadData");
        }
    }
}
