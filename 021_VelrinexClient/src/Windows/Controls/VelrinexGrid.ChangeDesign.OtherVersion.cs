using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Represents the grid UI
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Do not delete the filter when grid (list data) is refreshed by the filter text
        /// </summary>
        public bool DontDeleteFilterText
        {
            get
            {
                return this.dontDeleteFilterText;
            }
            set
            {
                this.dontDeleteFilterText = value;
            }
        }

        /// <summary>
        /// Interpretes the given filter and returns a Velrinex filter. Nested filters are converted recursively, comparisons without a value are left out.
        /// </summary>
        /// <param name="filter">Filter to convert.</param>
        /// <returns></returns>
        private cFilter GetVelrinexFilterFromFilter(cFilter filter)
        {
            // A null filter gives null back, not an empty filter, so callers must handle both null
            // and an empty result.
            if (filter == null)
            {
                return null;
            }

            cFilter newFilter = new();

            // Comparisons are copied in their given order and keep their Conjunction, so the chaining of
            // the conditions stays the same.
            foreach (cFilterComparison comparison in filter.Comparisons)
            {
                cFilterComparison newComparison = null;
                if (comparison.Filter != null)
                {
                    cFilter comparisonFilter = GetVelrinexFilterFromFilter(comparison.Filter);
                    // A sub filter that ends up with no comparisons after conversion is left out,
                    // so no empty group is sent to the server.
                    if (comparisonFilter != null && comparisonFilter.Comparisons.Count > 0)
                    {
                        newComparison = new cFilterComparison(comparison.Conjunction, GetVelrinexFilterFromFilter(comparison.Filter));
                    }
                }
                else
                {
                    // Without a ComparisonFieldname the field is compared with a value; otherwise
                    // it is compared with another field.
                    if (comparison.ComparisonFieldname == null)
                    {
                        newComparison = new cFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue);
                    }
                    else
                    {
                        newComparison = new cFilterComparison(comparison.FieldName, comparison.Comparison, comparison.ComparisonValue, comparison.ComparisonFieldname);
                    }
                    // The field-to-field constructor takes no link, so the link is set afterwards
                    // for both cases.
                    newComparison.Conjunction = comparison.Conjunction;
                }

                // Comparisons whose sub filter was dropped are skipped here.
                if (newComparison == null)
                {
                    continue;
                }

                if (newComparison.Filter != null)
                {
                    newFilter.Comparisons.Add(newComparison);
                }
                else if (newComparison.Comparison == eFieldComparison.IsEmpty || newComparison.Comparison == eFieldComparison.IsNotEmpty)
                {
                    //These comparisons need no value
                    newFilter.Comparisons.Add(newComparison);
                }
                else if (newComparison.ComparisonValue != null && newComparison.ComparisonValue.ToString() != string.Empty)
                {
                    // Comparisons with a null value, or one whose text is empty, are left out, so
                    // a blank filter cell adds no restriction. A value made only of spaces is
                    // still kept.
                    newFilter.Comparisons.Add(newComparison);
                }
            }

            // The result can hold zero comparisons when every input comparison was dropped.
            return newFilter;
        }

        /// <summary>
        /// Checks if the grid shows the start desktop menu or one of the specially handled objects.
        /// </summary>
        private bool IsSpecialObjectType()
        {
            // The start desktop menu counts as special even when no DataTable is set.
            if (IsStartDesktopMenu)
            {
                return true;
            }

            if (ConnectorDataTable == null)
            {
                return false;
            }

            string baseObjectName = ConnectorDataTable.Connector.GetDatabaseObjectBaseName(ConnectorDataTable.ObjectName);
            if (string.Equals(baseObjectName, "", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(ConnectorDataTable.ObjectName, "", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(ConnectorDataTable.ObjectName, "", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return string.Equals(baseObjectName, "", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Shows the given object in the grid.
        /// </summary>
        /// <param name="connector">Server connector.</param>
        /// <param name="objectName">Object name.</param>
        /// <param name="fieldNames">Fieldnames of the the object to load.</param>
        /// <param name="filterText">Current filter text.</param>
        /// <param name="filter">Filter data.</param>
        /// <param name="gridType">Grid type (list or capacity).</param>
        /// <param name="bOpen">Instantly opens the grid.</param>
        /// <param name="element">UI element of an extension.</param>
        /// <param name="fromRecord">If this is neccessary to load the object from a recordnumber or with a recordname.</param>
        /// <param name="isStartDesktopMenu">If grid object is the start desktop menu.</param>
        /// <param name="selectedDesign">Design name and GUID to load after this.</param>
        /// <param name="tabHeaderText">Name of desktop extension working item tab header.</param>
        /// <param name="variables">Variable storage that is filled by setting.</param>
        /// <param name="forDropDownGrid">The content is shown in a dropdown grid.</param>
        /// <exception cref="Exception">Known exceptions are handled.</exception>
        private async Task ShowObject(IServerConnector connector, string objectName, cFieldNames fieldNames, string filterText, cFilter filter, GridType gridType, bool bOpen, UIElement element, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu, SettingObjectModel? selectedDesign = null, string tabHeaderText = null, Dictionary<string, object>? variables = null, bool forDropDownGrid = false)
        {
            try
            {
                GridFulltextFilter.Visibility = Visibility.Collapsed;
                // The design fix filter is marked active only when a default filter exists, and
                // that filter is passed as the design filter.
                ServerConnectorDataTable dt = new(connector, objectName, fieldNames, isDesignFixFilterActive: defaultFilter != null, designFilter: defaultFilter);
                this.ConnectorDataTable = dt;
                // The field is passed by ref, so the load can change isDesignFixFilterActive for
                // this grid.
                await ConnectorDataTable.LoadDataTable(ref isDesignFixFilterActive, fromRecord);
            }
            catch (Exception ex)
            {
                // Failures are logged; if the assignment above already ran, the
                // grid keeps the new, possibly unloaded, DataTable.
                new _Logger().LogClientServerException(Screen.FindScreenFromGridWithResult(this), ex);
                return;
            }
        }

        /// <summary>
        /// Sets the datatable of this grid.
        /// </summary>
        /// <param name="connector">Server connector.</param>
        /// <param name="objectName">Object name.</param>
        /// <param name="fieldNames">Fieldnames to load.</param>
        public void SetDataTable(IServerConnector connector, string objectName, cFieldNames fieldNames)
        {
            // This only sets the table; no data is loaded here.
            this.ConnectorDataTable = new(connector, objectName, fieldNames);
            GridFulltextFilter.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the given object in the grid (this function will be startet async).
        /// </summary>
        /// <param name="connector">Server connector.</param>
        /// <param name="objectName">Object name.</param>
        /// <param name="fieldNames">Fieldnames of the the object to load.</param>
        /// <param name="filterText">Current filter text.</param>
        /// <param name="filter">Filter data.</param>
        /// <param name="gridType">Grid type (list or capacity).</param>
        /// <param name="bOpen">Instantly opens the grid.</param>
        /// <param name="element">UI element of an extension.</param>
        /// <param name="fromRecord">If this is neccessary to load the object from a recordnumber or with a recordname.</param>
        /// <param name="isStartDesktopMenu">If grid object is the start desktop menu.</param>
        /// <param name="selectedDesign">Design name and GUID to load after this.</param>
        /// <param name="tabHeaderText">Name of desktop extension working item tab header.</param>
        /// <param name="variables">Variable storage that is filled by setting.</param>
        /// <param name="disableGridListFilterCall">Disables the filter call of the gridlist.</param>
        /// <exception cref="Exception">Known exceptions are handled.</exception>
        private async Task ShowObjectAsync(IServerConnector connector, string objectName, cFieldNames fieldNames, string filterText, cFilter filter, GridType gridType, bool bOpen, UIElement element, ServerConnectorDataTable fromRecord, bool isStartDesktopMenu, SettingObjectModel? selectedDesign = null, string tabHeaderText = null, Dictionary<string, object>? variables = null, bool disableGridListFilterCall = false)
        {
            try
            {
                // The filter text is set before the table is created, so it is already in place
                // when the load runs.
                FilterText = filterText;

                ServerConnectorDataTable dt = new(connector, objectName, fieldNames, isDesignFixFilterActive: defaultFilter != null, designFilter: defaultFilter);
                this.ConnectorDataTable = dt;

                GridFulltextFilter.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // Creating the table is logged on failure, and the load is not attempted.
                new _Logger().LogClientServerException(Screen.FindScreenFromGridWithResult(this), ex);
                return;
            }

            try
            {
                await ConnectorDataTable.LoadDataTable(ref isDesignFixFilterActive, fromRecord);
            }
            catch (Exception ex)
            {
                // Load failures are logged and end the call.
                new _Logger().LogClientServerException(Screen.FindScreenFromGridWithResult(this), ex);
                return;
            }
        }

        /// <summary>
        /// Changes the design of the grid list by design GUID.
        /// </summary>
        /// <param name="designGUID">Design GUID.</param>
        /// <param name="designName">Design name</param>
        /// <param name="designValue">Design value</param>
        /// <param name="forceChange">Forces to change the design, ignores the current design</param>
        /// <param name="filter">Filter for selecting the design</param>
        /// <param name="variables">
        /// Variable storage that is filled by setting.
        /// </param>
        /// <returns></returns>
        public async Task ChangeDesign(string designGUID, string? designName = null, string? designValue = null, bool forceChange = false, cFilter? filter = null, Dictionary<string, object>? variables = null)
        {
            // The grid list filter is cleared before the tooltips of the tab container are cleaned
            // up.
            GridListFilter = null;

            if (TableTabContainer != null)
            {
                TableTabContainer.CleanupTooltips();
            }
        }

        /// <summary>
        /// Either loads or updates the design data.
        /// </summary>
        /// <param name="designName">Design name.</param>
        /// <param name="designValue">Design value.</param>
        /// <param name="variables">Variable storage that is filled by setting.</param>
        /// <exception cref="Exception">Known exceptions are handled.</exception>
        public async Task LoadDesign(string? designName, string? designValue, Dictionary<string, object>? variables = null)
        {
            // Only tables that implement IServerConnectorTable have a design controller; for any
            // other table currentDesign stays unchanged.
            if (ConnectorDataTable is IServerConnectorTable serverConnectorTable)
            {
                currentDesign = serverConnectorTable.ConnectedObject.DesignController.LoadDesign(designName, designValue, variables);
            }
        }

        /// <summary>
        /// Refreshes grid after loading object from thread
        /// </summary>
        private async Task RefreshGridAfterLoadingFromThread(GridLoadContext parameters)
        {
            await LoadTableData(parameters);
        }
    }
}
