/*
 * Works out the starting value of a dashboard variable for the grid. GetDefaultForWrapper tries,
 * in order, the filter text from detailSettings, a value stored under the variable's name in
 * detailSettings, the variable's own value converted by DashboardVariableToDefaultValueConverter,
 * and finally a value fetched from the server. ReadVariableValueAsync turns a stored JSON value
 * into a date, a relative date setting object or the raw value.
 */
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The Velrinex Grid
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async Task<object> GetDefaultForWrapper(string name, DashboardVariableModel variableTmp,
            IEnumerable<DashboardVariableModel> dashboardVariableModels)
        {
            object value = null;

            //A variable that takes the filter text gets it from the detail settings
            if (variableTmp != null && variableTmp.UseFilterTextAsValue && detailSettings != null &&
                detailSettings.ContainsKey("filter"))
            {
                // Sets a grid field so other grid code can see that the filter text was used; this
                // method never resets it.
                filterTextUsedInVariable = true;
                return detailSettings["filter"];
            }

            // Names found in detailSettings win over the variable default; for a DateTime field
            // the stored text is matched against the keys of variableTmp.Settings, so an unmatched
            // key leaves value null and the server is asked instead.
            if (detailSettings != null && detailSettings.ContainsKey(name))
            {
                //Check if it is a date field
                if (variableTmp != null && variableTmp.Field.Type == eFieldType.DateTime)
                {
                    //Get the settings for it
                    value = variableTmp.Settings.SingleOrDefault(settingObject =>
                        settingObject.Key == detailSettings[name]?.ToString());
                }
                else
                {
                    value = detailSettings[name];
                }
            }
            else if (dashboardVariableModels != null && dashboardVariableModels.Any(model => model.Name == name))
            {
                //Get the default behaviour
                DefaultVariableValueWrapper newDefaultValue = variableTmp?.DefaultValue;

                // Relative date controls skip the conversion and get their value from the server;
                // a name found in the list while variableTmp is null also ends there.
                if (newDefaultValue != null && variableTmp.Control.Type != ControlType.RelativeDateControl)
                {
                    value = new DashboardVariableToDefaultValueConverter(DesktopContext.Connector)
                        .Convert(variableTmp.Value, null, null, null);
                }
            }

            // Null here covers no entry anywhere, an unmatched date key, or a converter result of
            // null.
            if (value == null)
            {
                //Finally get the value for this control from the server
                value = await GetDefaultValueAsync(variableTmp);
            }

            return value;
        }

        private async Task<object> ReadVariableValueAsync(IJsonElement @var, DashboardVariableModel variable)
        {
            //A date value is read from its text
            if (@var.Value is DateTime && DateTime.TryParse(@var.ToString(), out DateTime dateTime))
            {
                // If the text does not parse back to a date, the date-field check below still
                // runs.
                return dateTime;
            }

            //A date field holds the key of a relative date setting
            if (variable.Field.Type == eFieldType.DateTime && !string.IsNullOrEmpty(@var.ToString()))
            {
                // Non-empty text of a DateTime field is a setting key looked up on
                // ConnectorDataTable; empty text falls through to the raw value.
                return await Connector.GetSettingObjectAsync(ConnectorDataTable, @var.ToString());
            }

            return @var.Value;
        }
    }
}
