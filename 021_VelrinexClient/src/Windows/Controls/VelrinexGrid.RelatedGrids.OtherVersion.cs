/*
 * Loads grid rows for two related-grid cases: a table view with an optional filter, and a detail
 * view limited to rows whose plate field equals a master GUID. Both query the table named by
 * _TableName with _LastSecurityToken and use the plate field named by
 * uiElementNamePlateVelrinexGrid. GetFirstOrderBy builds the starting sort and changes it only in
 * detail mode.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDesktop, Classes.IReportUIGrid
    {
        private async Task DisplayTableRelatedGrid(cFilter currentFilter = null)
        {
            // While the client is deactivated nothing is loaded and the task simply completes.
            if (!this.ApplicationClientDeactivated)
            {
                ServerConnectorDataTable table = new ServerConnectorDataTable(this._LastSecurityToken, this._TableName);
                cFieldNames fieldNames = new cFieldNames();

                // The plate field is requested only when the helper's returned name list (Item2)
                // includes it.
                if ((await GridExtensions.VelrinexGridIsColumnXDetectable(this, this.UIElementNamePlateVelrinexGrid)).Item2.Contains(this.uiElementNamePlateVelrinexGrid.NameOfThePlate))
                    fieldNames.Add(this.uiElementNamePlateVelrinexGrid.NameOfThePlate);

                await this.GetAndSelectFilteredTable(table, currentFilter, fieldNames);
            }
        }



        private async Task DisplayMasterRelatedGrid(string masterGuid)
        {
            this.isDirty = true;

            // With no selected key the record is cleared and a blank one loaded; otherwise the
            // selected record is reloaded before the rows are fetched.
            if (string.IsNullOrEmpty(this.selectedRecordKey))
            {
                this.ResetSelectedRecord();
                await this.LoadNewRecordAsync(this._LastSecurityToken, this._TableName);
            }
            else
                await this.LoadRecordAsync(this.selectedRecordKey);

            cFieldNames fieldNames = new cFieldNames();
            fieldNames = (await GridExtensions.VelrinexGridIsColumnXDetectable(this, this._LastSecurityToken, this._TableName, fieldNames)).Item2;

            // The check keeps the plate name from being listed twice, and ensures the field the
            // filter compares is among those fetched.
            if (!fieldNames.Contains(this.uiElementNamePlateVelrinexGrid.NameOfThePlate))
                fieldNames.Add(this.uiElementNamePlateVelrinexGrid.NameOfThePlate);

            ServerConnectorDataTable table = new ServerConnectorDataTable(this._LastSecurityToken, this._TableName, fieldNames);
            // Example: masterGuid "A1" gives the filter plate-field Equal "A1", so only that
            // master's rows are opened.
            cFilter filter = new cFilter(new List<cFilterComparison>() { new cFilterComparison(this.uiElementNamePlateVelrinexGrid.NameOfThePlate, eFieldComparison.Equal, masterGuid) });
            table.SetFilter(filter);
            await table.Open(filter, null);
            // The table is set before the master row is selected, and the same table is then
            // passed to OnMasterRelatedGridDisplayed.
            this.SetDataTable(table);
            await this.SelectMasterRowAsync(masterGuid);
            this.OnMasterRelatedGridDisplayed(masterGuid, table);
        }

        private async Task<cOrderBy> GetFirstOrderBy()
        {
            cOrderBy orderBy = new cOrderBy();

            // Outside detail mode the order-by is returned as constructed.
            if (this.screenOpenAsDetail)
            {
                cFieldNames fieldNames = new cFieldNames();

                if ((await GridExtensions.VelrinexGridIsColumnXDetectable(this, this.UIElementNamePlateVelrinexGrid)).Item2.Contains(this.uiElementNamePlateVelrinexGrid.NameOfThePlate))
                    fieldNames.Add(this.uiElementNamePlateVelrinexGrid.NameOfThePlate);

                // When EnforceOrderBy returns true, the cut-off GUID is set to an empty string;
                // otherwise it stays unset.
                if (await GridExtensions.EnforceOrderBy((Forms.Interfaces.ISqlTableProperties)this, fieldNames))
                    orderBy.SetCutOffGuid(string.Empty);
            }

            return orderBy;
        }

    }
}
