/*
 * Loads a server data table into the grid, rebuilds its columns, design and saved settings around
 * it, and fetches a filter name from the object's design setting once. The layout load keeps
 * isDataBound raised while it runs. A finally block clears the busy state and child grids and
 * lowers the flag again, even when a step throws. A failed settings step resets the layout and
 * retries once, and any error that escapes is logged and rethrown.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, Velrinex.Forms.IDesktop, IDisposable, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainerCore, Velrinex.Client.Windows.Controls.DefaultControls.ITransversableElement, Velrinex.Client.Windows.Controls.DefaultControls.IFocusableElement, Velrinex.Client.Windows.Controls.Classes.IReportUIGrid
    {
        private async Task loadSetting(IServerConnector connector, String databaseObjectName) {
            // isFilterOpen is set only after the fetch succeeds, so a throwing await leaves it
            // false and a later call tries again.
            if (!isFilterOpen) {
                IObjectDesignSetting desOb = await connector.GetDatabaseObjectDesignSetting(databaseObjectName, true, true, "");
                pendingFilterName = desOb.filterName;
                isFilterOpen = true;
            }
        }

        private async Task loadLayoutForDataTable(ServerConnectorDataTable fromRecord, bool bAll = false, bool bSetFieldNames = false, bool setLastChange = false)
        {
            isDataBound = true;
            try {
                try {
                    // With bAll the columns are reset and ApplyDesign is skipped; otherwise
                    // backend.loadCount becomes loadCount plus one and the design is applied after
                    // the columns load.
                    if (bAll) {
                        resetColumns();
                    } else {
                        backend.loadCount = loadCount + 1;
                    }
                    dataTable = fromRecord;
                    await loadColumns(backend.databaseObject, backend.design, false, bSetFieldNames);
                    setChanged(false);
                    if (!bAll) {
                        ApplyDesign();
                    }
                    try {
                        await applySettings(backend.settings, true);
                    } catch (Exception ex) {
                        this.LogError(ex, "application failure error line: ");
                        // If the retry throws too, the outer catch logs the error a second time
                        // and rethrows it.
                        gridDataControl1.layoutControl.resetLayout();
                        await applySettings(backend.settings, true);
                    }
                    refreshView();
                    if (setLastChange) {
                        selectedRecord = await Connector.GetLastChangeDatabaseObjectAsync(ObjectName);
                    }
                } catch (Exception e) {
                    this.LogError(e, "application failure error line: ");
                    throw;
                }
            }
            finally {
                setBusy(false);
                clearChildGrids();
                isDataBound = false;
            }
        }
    }
}
