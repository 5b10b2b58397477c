/*
 * Three private async helpers of the grid control. The first turns the grid's stored sort info
 * into a query sort order, or falls back to a default-sort field. The second tries design sources
 * in a fixed order until one yields a table. The third reads a named grid layout from the
 * grid-setting object and wraps it in a settings model. All three read the control's connector,
 * and the last also uses its Customization, Id and SystemId.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Models.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainerCore, Velrinex.Client.Windows.Controls.DefaultControls.ITransversableElement, Velrinex.Client.Windows.Controls.DefaultControls.IFocusableElement, Velrinex.Client.Windows.Controls.Classes.IReportUIGrid, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Ermittelt die Sortierung des Grids als Sortierung für die Abfrage
        /// </summary>
        private async Task<cOrderBy> ConvertSortierung()
        {
            cOrderBy order = null;
            List<GridSortInfo> sortedColumns = null;

            // Sort info is requested only when the grid has columns; with no columns sortedColumns
            // stays null and the default-sort path below runs instead.
            if (this.Columns.Count > 0)
                sortedColumns = this.ConnectorDataTable.Connector.LoadGridSortInfo(this.ConnectorDataTable.ObjectName, this.Name);

            if (sortedColumns != null)
            {
                // Any non-null list ends the method here, even an empty one or one where
                // IsSortField rejects every entry, which returns an empty cOrderBy rather than the
                // default sort; each kept entry maps Ascending to true and any other direction to
                // false.
                order = new cOrderBy(); foreach (var sortInfo in sortedColumns.Where(IsSortField))
                {
                    order.OrderByFields.Add(new cOrderByField(sortInfo.FieldName, sortInfo.SortOrder == ListSortDirection.Ascending));
                }

                return order;
            }

            // Reached only without stored sort info: if the object has the default-sort field it
            // sorts on it with false, the flag a non-ascending grid column produces; otherwise
            // null is returned.
            if (await this.ConnectorDataTable.Connector.ExistsFieldInDatabaseObject(this.ConnectorDataTable.ObjectName, Tags.TAG_DEFAULTSORT))
            {
                order = new cOrderBy();
                order.OrderByFields.Add(new cOrderByField(Tags.TAG_DEFAULTSORT, false));
            }

            return order;
        }

        private async Task<ServerConnectorDataTable> LoadDesigns(Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector connector)
        {

            ServerConnectorDataTable tbl = null;
            foreach (var item in Velrinex.Client.Windows.Helpers.DefaultDesignLoadingOrder.List)
            {
                // After the three-argument overload returns a table, later entries are skipped
                // although the loop keeps iterating; if every entry yields null, the result is
                // null.
                if (tbl == null)
                    tbl = await LoadDesigns(connector, item.Item1, item.Item2);
            }


            return tbl;

        }

        private async Task<DetailGridSettingObjectModel> PrepareLoadGridSettings(string designName)
        {
            Velrinex.Database.cFieldNames additionalFields = new Velrinex.Database.cFieldNames();
            additionalFields.Add(Tags.TAG_LAYOUT);
            additionalFields.Add(Tags.TAG_DESIGNNAME);
            additionalFields.Add(Tags.TAG_ID);

            ServerConnectorDataTable designTable = new ServerConnectorDataTable(this.Connector, Globals.Config.GridSetting, additionalFields);

            Velrinex.Database.cFilter filter = new Velrinex.Database.cFilter();
            // Both comparisons must match: the design-name field against the customization's
            // design key for this Id, and the id field against designName.
            filter.Comparisons.Add(new cFilterComparison(Tags.TAG_DESIGNNAME, Velrinex.Types.eFieldComparison.Equal, this.Customization.GetDesignKey(this.Id)));
            filter.Comparisons.Add(new cFilterComparison(Tags.TAG_ID, Velrinex.Types.eFieldComparison.Equal, designName));

            await designTable.Open(filter, null);

            // No matching row yields null; when several match, only the first row's layout is
            // used.
            if (designTable.Count <= 0)
                return null;

            string layout = Convert.ToString(designTable.Rows[0][Tags.TAG_LAYOUT]);

            DetailGridSettingObjectModel conf = new DetailGridSettingObjectModel();
            conf.Id = this.Id;
            // Convert.ToUInt64 throws for a value that cannot be an unsigned 64-bit number, such
            // as a negative one.
            conf.SystemId = Convert.ToUInt64(this.SystemId);
            conf.DesignName = designName;
            conf.Layout = layout;
            conf.Type = SettingType.GRID;

            return conf;
        }
    }
}
