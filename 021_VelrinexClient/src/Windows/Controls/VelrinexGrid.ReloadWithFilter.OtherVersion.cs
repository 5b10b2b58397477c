/*
 * Rebuilds the grid's filter from dashboard variables, then reloads the grid's data with it.
 * ReloadWithFilter takes the object's variables, either as passed in or fetched through the
 * connector. It hands them, with the grid's own dashboard variables, to FilterBuilder, then
 * normalizes and resolves the resulting filter and merges the search text into it before applying
 * it. Along the way it updates the shared fields filterVariables and OriginalFiltertext and reads
 * filterTextUsedInVariable.
 */
using Microsoft.Win32;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDesktopUserControlWithSettings, IDatabaseObjectContainer, IReportUIGrid
    {

        // Methods

        private async void ReloadWithFilter(bool updateVariablesOnUi, IEnumerable<DashboardVariableModel> allObjectVariables, cFilter forcedFilter)
        {
            // Without a connector table there is no object to query, so the method logs a warning
            // and reloads nothing.
            if (this.ConnectorDataTable == null)
            {
                this.LogWarning(NameLookup.GetString(195774), null, NameLookup.GetString(195828));
                return;
            }
            this.LogDebug(NameLookup.GetString(195852) + this.Name + NameLookup.GetString(28676), null, NameLookup.GetString(195828));
            this.filterVariables.Clear();
            IEnumerable<DashboardVariableModel> objectVariables;
            if (allObjectVariables != null)
            {
                objectVariables = allObjectVariables;
            }
            else
            {
                objectVariables = await this.ConnectorDataTable.Connector.GetObjectVariablesAsync(this.ConnectorDataTable.Connector.GetObjectInfo(this.ConnectorDataTable.ObjectName));
            }
            IList<DashboardVariableModel> variableList;
            if (objectVariables == null)
            {
                variableList = new List<DashboardVariableModel>();
            }
            else
            {
                variableList = objectVariables as IList<DashboardVariableModel> ?? objectVariables.ToList();
            }
            Tuple<cFilter, List<FilterVariableWrapper>> filterResult = await this.FilterBuilder.BuildFilterAsync(this.dashboardVariables.Select(GetVariableModel).ToList(), variableList, this.ConnectorDataTable.Connector);
            this.filterVariables.AddRange(filterResult.Item2);
            cFilter filter = filterResult.Item1;
            filter = NormalizeFilter(filter);
            filter = await this.ConnectorDataTable.Connector.ResolveFilterAsync(filter, this.ConnectorDataTable.ObjectName);
            // If variables are missing, the filter built above is discarded. Only the UI variables
            // may be refreshed, and no data is applied.
            if (await this.CheckVariablesMissingAsync(variableList))
            {
                if (updateVariablesOnUi)
                {
                    await this.ViewModel.UpdateVariablesAsync(false);
                }
                this.LogDebug(NameLookup.GetString(195852) + this.Name + NameLookup.GetString(195924), null, NameLookup.GetString(195828));
                return;
            }
            if (this.FilterBuilder.IgnoreFilterText)
            {
                this.ResetFilterText();
            }
            else if (!string.IsNullOrEmpty(this.OriginalFiltertext))
            {
                string filterText = string.Format(this.FilterTextFormat, this.OriginalFiltertext);
                // When every comparison passes IsEqualComparison, a new AND Contains comparison
                // with an empty field name carries the formatted text. Otherwise the first
                // IsNotEmptyComparison entry gets that text, but only when the first
                // IsDifferentComparison value differs from it.
                if (filter.Comparisons.All(IsEqualComparison))
                {
                    filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, string.Empty, eFieldComparison.Contains, filterText));
                }
                else if (filter.Comparisons.First(IsDifferentComparison).Value.ToString() != filterText)
                {
                    filter.Comparisons.First(IsNotEmptyComparison).Value = filterText;
                }
            }
            this.UpdateFilterDisplay();
            if (updateVariablesOnUi)
            {
                await this.ViewModel.UpdateVariablesAsync(false);
            }
            // Obsolete comparisons are dropped only after the filter display and the UI variables
            // have been updated.
            filter.Comparisons.RemoveAll(IsObsoleteComparison);
            if (this.filterTextUsedInVariable)
            {
                this.ConnectorDataTable.FilterText = string.Empty;
                // Change notification is switched off only while the search panel is cleared and
                // is switched back on straight after.
                this.ViewModel.NotifyFilterTextChanges = false;
                this.ViewModel.SearchPanel.Text = string.Empty;
                this.ViewModel.NotifyFilterTextChanges = true;
                this.OriginalFiltertext = string.Empty;
            }
            // A non-null forcedFilter replaces the built filter completely, yet every step above
            // has still run.
            await this.ApplyFilterAsync(forcedFilter ?? filter);
            // The data is refreshed only after the asynchronous apply has finished.
            this.gridDataControl1.RefreshData();
            this.LogDebug(NameLookup.GetString(195852) + this.Name + NameLookup.GetString(195948), null, NameLookup.GetString(195828));
        }
    }
}
