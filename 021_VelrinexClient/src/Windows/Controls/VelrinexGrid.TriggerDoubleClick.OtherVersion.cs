/*
 * Responds to grid events: a dependency-property callback processes a newly assigned data row, and
 * TriggerDoubleClick routes a double-clicked record's key to a record editor or a detail-record
 * handler. The double-click path raises the click event first, then takes the detail handler from
 * this grid or its master grid, and runs a cancellable before-show event before any detail is
 * shown.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using Common.Logging;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : ILuaExtensionContainer, IFocusableElement, IReportUIGrid
    {
        #region internal helpers

        /// <summary>
        /// Its signature fits a dependency-property change callback; async void means callers
        /// cannot await it, so failures are handled in the catch below.
        /// </summary>
        private static async void ExecuteGridUpdateCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var data = e.NewValue as DataRow;
            if (data == null)
                return;

            // A row with no data set, or a data set with no tables, leaves nothing to take a first
            // column from.
            if (data.Table.DataSet == null || data.Table.DataSet.Tables.Count == 0)
                return;

            // The property is registered on VelrinexGrid, so d is expected to be a VelrinexGrid
            // here.
            var grid = d as VelrinexGrid;

            // first column of the first table in the data set

            var firstDataColumn = data.Table.DataSet.Tables[0].Columns.Cast<DataColumn>().FirstOrDefault();

            if (firstDataColumn == null)
                return;

            try
            {
                // The row is processed while the grid's loading indicator runs, using the first
                // column of the data set's first table.
                await grid.LoadingIndicator.RunAsync(() => grid.ProcessRowAsync(data, firstDataColumn), true);
            }
            catch (Exception ex)
            {
                typeof(VelrinexGrid).Log(ex, source: null, showMessage: true, level: LogLevel.Error, category: "");
            }
        }
        #endregion

        #region triggers
        public async Task<bool> TriggerDoubleClick(string guid, EditOptions editOptions)
        {
            this.Log(string.Format("{0}", guid), null, "");

            // An empty key fails before any event is raised; every later path returns true.
            if (guid.Length <= 0)
                return false;

            this.doubleClickHandler?.Invoke(this, new GridClickEventArgs(guid));

            if (this.showDetailRecordHandler == null)
            {
                if (this.MasterGrid?.showDetailRecordHandler == null)
                    return true;

                // The master's handler is stored in this grid's field, so later double-clicks use
                // it without checking the master again.
                this.showDetailRecordHandler = this.MasterGrid.showDetailRecordHandler;
            }

            if (!this.EnableMasterDetailGrid)
            {
                // Without master-detail, the record opens in the editor and the detail handler is
                // not called.
                await this.RecordEditor.EditAsync(this.ConnectorDataTable.VelrinexTyp, guid, true);
                return true;
            }

            var eventBeforeShowObject = new EventBeforeShowObject(this, guid);
            await this.ConnectorDataTable.Connector.RunEventAsync(this, eventBeforeShowObject, "");

            // A cancel from the before-show event stops the detail display but still counts as
            // handled.
            if (eventBeforeShowObject.Cancel)
                return true;

            var detailObject = new VelrinexObject(this.ObjectName, this.ConnectorDataTable.VelrinexTyp, this.ConnectorDataTable.VelrinexTyp, this.ConnectorDataTable.Primary, true, guid);
            ShowDetailRecordEventHandler showDetailRecordEventHandler = this.showDetailRecordHandler;
            VelrinexGrid gr = this;
            // The current lock state and the caller's edit options go to the detail handler.
            var e = new GridDetailObjectEventArgs(detailObject, guid, this.detailGridUniqueName, false) { IsRecordLocked = this.isRecordLocked, EditOptions = editOptions };
            showDetailRecordEventHandler.Invoke(gr, e);
            return true;
        }
        #endregion
    }
}
