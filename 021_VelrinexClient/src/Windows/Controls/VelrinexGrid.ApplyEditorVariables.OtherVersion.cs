/*
 * Synchronizes the grid's filter variables with a set of dashboard variable models. Each filter
 * variable that is in use and matches a model by id is edited in turn, and the grid refreshes once
 * if any edit reports a change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Database;
using Velrinex.Forms;

using Common;using Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Windows.Basics;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        /// <summary>
        /// Returns true only when at least one edit reported a change; empty input gives false with
        /// no refresh.
        /// </summary>
        private async Task<bool> ApplyEditorVariablesAsync(IEnumerable<DashboardVariableModel> dashboardVariableModels)
        {
            var changed = false;
            var candidates = filterVariables.Where(filterVariable => IsFilterVariableUsed(filterVariable)).ToList();
            // Matching is ordinal, so it is case-sensitive; the model is then dropped, only its
            // presence counts, and a filter variable is edited at most once even if several models
            // share its Oid.
            foreach (var filterVariableWrapper in candidates.Select(filterVariable => new { FilterVariable = filterVariable, VariableModel = dashboardVariableModels.FirstOrDefault(variableModel => string.Compare(variableModel.Oid, filterVariable.VariableOid, StringComparison.Ordinal) == 0) }).Where(dm => dm.VariableModel != null).Select(dm => dm.FilterVariable))
            {
                // Edits run one at a time, each awaited before the next starts, in candidate
                // order.
                var task = EditFilterVariableAsync(filterVariableWrapper, null);
                if (await task)
                {
                    changed = true;
                }
            }
            // A single refresh covers all edits instead of one per changed variable.
            if (changed)
            {
                await RefreshAsync(null, null, false);
                return true;
            }
            return false;
        }
    }
}
