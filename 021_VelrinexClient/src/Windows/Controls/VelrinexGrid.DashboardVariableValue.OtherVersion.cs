/*
 * Looks up a dashboard variable's value by searching the grid's own JSON representation. It scans
 * the element list under a fixed key for an entry whose value equals the variable's name, then
 * hands that entry and the variable model to ReadVariableValueAsync. A missing list or no match
 * yields null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task<object> GetDashboardVariableValueAsync(DashboardVariableModel variable)
        {
            string variableName = variable.Name;
            JsonElement jsonElement = GetJsonRepresentation();
            // Without this list there is nothing to scan, so null is returned instead of indexing
            // a missing element.
            if (!jsonElement.Elements.Exists(""))
            {
                return null;
            }

            string matchedName = null;
            foreach (IJsonElement element in (IEnumerable<IJsonElement>)jsonElement.Elements[""].Value)
            {
                // The first element with the key name and the variable's name as its value sets
                // matchedName in this same pass, so the check below returns that element.
                if (element.Name == "" && element.Value == variableName)
                {
                    matchedName = element.ValueString;
                }

                if (element.Name != "")
                {
                    continue;
                }

                if (matchedName != null)
                {
                    return await ReadVariableValueAsync(element, variable);
                }
            }

            // Reached when the list is empty or no element matched.
            return null;
        }
    }
}
