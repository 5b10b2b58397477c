/*
 * Decides the grid's filter state after its data or columns change: apply the definition's default
 * filter, keep the current filter, or clear it and reload. The branches are tried in that order
 * and each one ends the call, so a default filter wins over a retained one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Common.Logging;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Models;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer, IReportUIGrid
    {
        private async Task SetFilterDatainGrid(bool bSetFieldNames, bool doDefaultFilter, Dictionary<string, object> variables,
            bool disableGridListFilterCall, string filterText, bool clearFilterIfNoFilterIsSelected)
        {
            // Without a grid control or columns, nothing is filtered or reloaded.
            if (gridDataControl1 == null || Columns.Count <= 0)
            {
                return;
            }

            if (bSetFieldNames && doDefaultFilter)
            {
                // Field names are rebuilt only when both flags are set, so a call that skips the
                // default filter leaves the item source alone.
                gridDataControl1.ItemsSource = CreateFieldNameSource(gridDataControl1.ItemsSource, gridDataControl1.Columns, JsonDefinition, ref columnDefinitions);
            }

            JsonElement definition = JsonDefinition;
            // Drop-down grids never get the default filter, even when the definition names one.
            if (doDefaultFilter
                && definition.Attributes.ContainsKey(DefaultFilterAttribute)
                && !string.IsNullOrEmpty(definition.Attributes[DefaultFilterAttribute].Value)
                && GridContentType != GridType.DropDown)
            {
                await LoadFilterAsync(definition.Attributes[DefaultFilterAttribute].Value, variables);
                if (disableGridListFilterCall)
                {
                    // A null filterText falls back to the grid's current search string.
                    await UpdateAndApplyGridListFilterAsync(gridDataControl1.View, filterString: filterText ?? gridDataControl1.SearchString, isManualInput: true, forceFilter: false);
                }
                else
                {
                    // A full refresh is used instead of the list filter when
                    // disableGridListFilterCall is false.
                    await RefreshDataAsync(false, false);
                }
                return;
            }

            // Selection and multi-selection grids with no filter return here without refreshing,
            // so their loaded rows stay as they are.
            if (!clearFilterIfNoFilterIsSelected
                && (_filter != null || GridContentType == GridType.Selection || GridContentType == GridType.MultiSelection))
            {
                if (_filter != null)
                {
                    await ApplyFilterAsync(_filter);
                }
                return;
            }

            SelectedFilterName = null;
            // isHierarchyLoaded is true only while CurrentFilter is replaced, so anything that
            // reads it during that assignment sees true.
            isHierarchyLoaded = true;
            CurrentFilter = new cFilter();
            isHierarchyLoaded = false;
            await RefreshDataAsync(false, false);
        }
    }
}
