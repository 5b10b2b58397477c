/*
 * Looks up a design by GUID in the DESIGNS table, falling back to the connector's default design
 * when no row matches. It then applies the found design's caption and name to the grid, passes the
 * design to the master grid when this is a detail grid, and reloads the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
{
    public async Task<bool> GetAndUpdateMapping(string guid, bool clearFilterIfNoFilterIsSelected, Dictionary<string, object>? variables)
    {
        string tableName = "DESIGNS";
        ServerConnectorDataTable? ret = new ServerConnectorDataTable(this.Connector, tableName, new cFieldNames { "GUID", "CAPTION", "DESIGNNAME" });

        // The GUID equality is ANDed onto the grid's base filter, so only rows for this GUID come
        // back.
        cFilter filter = this.CreateFilter(false);
        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "GUID", eFieldComparison.Equal, guid));
        await ret.Open(filter, null);

        // An unknown GUID is only a warning; the method returns false only if no default design is
        // found either.
        if (ret.Rows.Count <= 0)
        {
            this.LogWarning($"Design {guid} not found for {this.Session.DatabaseName} in {tableName}", null, "Designs");
            ret = await this.GetDefaultDesign(this.Connector);

            if (ret == null)
            {
                this.LogError("No default design found for " + this.Session.DatabaseName + ".", null, "Designs");
                return false;
            }
        }

        // Only the first row is read, whether it comes from the GUID lookup or from the default
        // design.
        this.SelectedDesignCaption = Convert.ToString(ret.Rows[0]["CAPTION"]);
        this.SelectedDesignName = Convert.ToString(ret.Rows[0]["DESIGNNAME"]);
        await this.ApplySelectedDesign(false);

        // Detail grids pass the newly selected design name to their master grid, keyed by
        // DetailName and the settings' design key.
        if (this.currentGridType == GridType.Detail)
            this.MasterGrid.SetDetailDesign(this.DetailName, this.Settings.DesignKey, this.DesignContext, this.SelectedDesignName, null);

        // Data is reloaded last, after the design is applied, and the filter flag and variables
        // are passed through unchanged.
        await this.RefreshData(clearFilterIfNoFilterIsSelected, variables);
        return true;
    }
}
