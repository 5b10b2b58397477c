/*
 * Static helpers for dashboard data, built on an IServerConnector. GetDashboardSettings fetches
 * the tile, dashboard, variable and report settings in turn. GetVariableComparisonValue resolves a
 * filter comparison whose value names a dashboard variable: it records the variable in the
 * caller's collection and either returns the converted value or adds a boolean comparison to the
 * temporary filter. GetFieldNamesAsync wraps an object's fields as FilterType entries with a
 * display name for the current UI culture.
 */
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Utility;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        #region Db query methods

        /// <summary>
        /// Each request is awaited before the next starts, so the list always holds four entries in
        /// this order: tiles, dashboards, variables, reports. Callers that read by index depend on
        /// this order.
        /// </summary>
        public static async Task<IEnumerable<IServerMethod>> GetDashboardSettings(IServerConnector connector)
        {
            List<IServerMethod> fetchingMethods = new List<IServerMethod>();

            var tilesResult = await connector.GetSettingsAsync(
                SettingType.TILES);
            fetchingMethods.Add(tilesResult);

            var dashboardsResult = await connector.GetSettingsAsync(
                SettingType.DASHBOARDS);
            fetchingMethods.Add(dashboardsResult);

            var variablesResult = await connector.GetSettingsAsync(
                   SettingType.VARIABLES);
            fetchingMethods.Add(variablesResult);

            var reportsResult = await connector.GetSettingsAsync(
                SettingType.REPORTS);
            fetchingMethods.Add(reportsResult);

            return fetchingMethods;
        }

        #endregion

        #region Static methods

        public static async Task<object> GetVariableComparisonValue(IEnumerable<DashboardVariableModel> dashboardVariableModels,
            cFilterComparison comparison,
            ICollection<UsedVariableModel> usedVariableNames,
            cFilter filterTmp,
            IServerConnector connector,
            object comparisonValue)
        {
            // The variable is matched by its Name against the comparison value's string form. If
            // no variable matches, the method returns null and leaves usedVariableNames and
            // filterTmp unchanged.
            var variableModel = dashboardVariableModels.Where(t => t.Name == comparisonValue?.ToString()).FirstOr(null);

            if (variableModel != null)
            {
                DashboardVariableToDefaultValueConverter converter =
                    await variableModel.ConvertVariableToValue(connector, comparison.FieldName);

                // This is the same collection the caller passed in, so the Add below changes the
                // caller's collection.
                ICollection<UsedVariableModel> objectVariableNames = usedVariableNames;

                UsedVariableModel usedVariableModel;
                // Only comparisons of this subtype carry display field and display value, so only
                // they are copied into the used-variable record.
                if (comparison is CFilterComparisonWithDisplayField cWithDisplayField)
                {
                    usedVariableModel = new UsedVariableModel
                    {
                        SelectedObject = variableModel.Variable,
                        FieldName = comparison.FieldName,
                        DisplayField = cWithDisplayField.DisplayField,
                        DisplayValue = cWithDisplayField.DisplayValue
                    };
                }
                else
                {
                    usedVariableModel = new UsedVariableModel
                    {
                        SelectedObject = variableModel.Variable,
                        FieldName = comparison.FieldName
                    };
                }

                objectVariableNames.Add(usedVariableModel);

                // try convert the value
                object rightValue = converter.ConvertToProviderType(variableModel.Value, null, null, null);

                // If the provider conversion gives null, the value is tried as a boolean. On
                // success the comparison goes straight into filterTmp, yet the method still
                // returns null, so the caller sees null although the filter has already changed.
                if (rightValue == null)
                {
                    // try convert to bool
                    object boolValue = new DashboardVariableToBooleanValueConverter().ConvertToTargetType(variableModel.Value, typeof(bool), null, null);

                    if (boolValue != null)
                    {
                        filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, comparison.Comparison, boolValue, null));
                    }
                }

                return rightValue;
            }

            return null;
        }

        public static async Task<IEnumerable<FilterType>> GetFieldNamesAsync(IServerConnector connector,
            string objectName)
        {
            // Select is lazy, so every enumeration of the result builds new GenericField and
            // FilterType objects.
            return (await connector.GetFieldsAsync(objectName)).Select(t =>
            {
                var field = new GenericField(t);
                // When the OFFLINE_MODE environment variable is exactly "1", the raw field name is
                // stored instead of a translation. It is stored under the current UI culture name,
                // for example "de-DE".
                field.Translations[CultureInfo.CurrentUICulture.Name] = Environment.GetEnvironmentVariable("OFFLINE_MODE") == "1"
                ? t.Name
                : t.GetTranslation(CultureInfo.CurrentUICulture.Name);
                field.FieldType = t.FieldType;
                field.Size = t.Size;

                return new FilterType(field);
            });
        }

        #endregion
    }
}
