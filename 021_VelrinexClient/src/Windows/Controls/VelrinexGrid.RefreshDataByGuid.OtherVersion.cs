/*
 * Refreshes the grid for one data key, reloading when forced or while filters load, else binding a
 * cached table that has rows. The grid is flagged unready throughout and ready again only after
 * the busy state and the full-text filter are cleared.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Markup;


namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid, IComponentConnector
    {

        public async Task refreshDataAsync(string guid, bool force)
        {
            // Nothing runs without a key or data source, or after disposal, so the ready flag
            // stays as it was.
            if (this.disposed || DataObject == null || string.IsNullOrEmpty(guid)) return;

            this.Log(string.Concat("Refresh started: ", this.ToString(), string.Empty), null, "Grid");
            // Stays false across the awaits below, until the final steps set it back.
            this.isGridReady = false;
            if (this.isLoadingFilters || force)
            {
                await this.LoadDataAsync(guid).ConfigureAwait(true);
            }
            else
            {
                ServerConnectorDataTable dt = DataObject.GetTable(guid);
                // A missing table, or one with zero rows, falls back to a full load.
                if (dt != null && dt.Table != null && dt.RowCount != 0)
                {
                    this.SetConnectorDataTable(dt);
                    this.gridDataControl1.ItemsSource = dt.Table;
                    await this.HandleDataGridChangeDirectlyAsync(dt, true).ConfigureAwait(true);
                }
                else
                {
                    await this.LoadDataAsync(guid).ConfigureAwait(true);
                }
            }

            // Only a filter load restores the stored selection, once rows are in place.
            if (this.isLoadingFilters && !string.IsNullOrEmpty(DataObject.selectedRecordKey))
            {
                await this.SelectRecordAsync(DataObject.selectedRecordKey, false, null);
            }

            this.SetBusy(false);
            TextBoxFulltextFilter.Text = string.Empty;
            this.isGridReady = true;
            this.RefreshAnzeige();
            this.ClearChildren();
            this.Log(string.Concat("Refresh finished: ", this.ToString(), string.Empty), null, "Grid");
        }
    }
}
