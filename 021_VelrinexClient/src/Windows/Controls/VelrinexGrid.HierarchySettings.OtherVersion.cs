/*
 * Switches the grid's hierarchy mode and applies named saved filters to it. DoHierarchySettings
 * records the requested mode and may append the footer tag to the requested fields after a column
 * change. It then reloads through DoReloadDataSourceAsync for master-detail, or through
 * ReloadAsync otherwise. DoFilterGridAsync reads a stored listview record for this grid and
 * display name, keeps the detail variables, and sets ActiveFilter from that record or to an empty
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl
    {
        #region Functions
        public async Task DoHierarchySettings(GridHierarchyType requestedHierarchyType)
        {
            hierarchyType = requestedHierarchyType;

            // Only master-detail keeps the current data source; every other mode clears it before
            // the reload below.
            if (requestedHierarchyType != GridHierarchyType.MasterDetail)
                gridDataControl1.DataSource = null;

            if (columnsChanged && ConnectorDataTable != null && ConnectorDataTable.RequestedFields != null)
            {
                // The tag is added when the field-name count differs from the requested-field
                // count and the tag is absent; e.g. 5 field names against 4 requested fields adds
                // it, giving 5.
                if (((Dictionary<string, cField>)ConnectorDataTable.FieldNames).Count != ConnectorDataTable.RequestedFields.Count
                    && ConnectorDataTable.RequestedFields.Contains(EmbedGridData.cTags.tag_SHOW_FOOTER) == false)
                {
                    ConnectorDataTable.RequestedFields.Add(EmbedGridData.cTags.tag_SHOW_FOOTER);
                    // columnsChanged is cleared only when the tag is actually added.
                    columnsChanged = false;
                }
            }

            if (requestedHierarchyType == GridHierarchyType.MasterDetail)
                await DoReloadDataSourceAsync();
            else
                await ReloadAsync(null, null, false);
        }

        #endregion

        #region Searching
        public async Task DoFilterGridAsync(string name, Dictionary<string, object> variables)
        {
            // The loading panel is shown only after the grid has loaded once.
            if (hasLoaded)
                gridDataControl1.ShowLoadingPanel = true;

            ServerConnectorDataTable table = new(
                    ConnectorDataTable.Connector,
                    ExtensionsDatabase.cTags.Listview,
                    new()
                    {
                        ExtensionsDatabase.cTags.Data
                    });

            cFilter filter = new();
            // Three AND-joined conditions select this object's GUID, the grid record type and the
            // given display name.
            filter.Comparisons.Add(new cFilterComparison(ExtensionsDatabase.cTags.ObjectGuid, eFieldComparison.Equal,
                ConnectorDataTable.Connector.GetDatabaseObjectGUID(ConnectorDataTable.ObjectName)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, ExtensionsDatabase.cTags.Type, eFieldComparison.Equal, ExtensionsDatabase.cTags.TypeGrid));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, cTags.tag_DISPLAY_NAME, eFieldComparison.Equal, name));
            await table.WaitReadAsync(filter, null);

            // The variables are stored whether or not a matching record exists.
            detailSettings = variables;

            if (table.Count > 0)
            {
                // Only the first matching row is used, and its Data column holds a JSON
                // FilterWrapper.
                FilterWrapper wrapper = JsonConvert.DeserializeObject<FilterWrapper>(table.Rows[0][ExtensionsDatabase.cTags.Data].ToString());

                SelectedFilterName = name;
                // isHierarchyLoaded is true only while ActiveFilter is assigned here, then reset.
                isHierarchyLoaded = true;
                ActiveFilter = wrapper.Filter;
                isHierarchyLoaded = false;
            }
            else
            {
                // With no match, the selection is cleared and an empty filter is applied.
                SelectedFilterName = null;
                ActiveFilter = new cFilter();
                isHierarchyLoaded = true;
            }
        }

        #endregion
    }
}
