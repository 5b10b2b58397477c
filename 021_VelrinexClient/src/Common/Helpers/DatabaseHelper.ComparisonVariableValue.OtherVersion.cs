/*
 * Resolves the value a filter comparison should take from a dashboard variable, paired with a
 * FilterVariableWrapper that records the variable name, the compared field, any display field and
 * selected object, and whether the comparison is multi-select. A variable that already carries a
 * value and has the same name as compValue takes precedence. Otherwise the matching dashboard
 * variable model supplies a default through the default-value converter, or a boolean conversion
 * if that default is null. The method returns null when neither collection has a matching name, or
 * when a related-table variable that is not selectable has no connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Helpers;

public abstract partial class DatabaseHelper
{
    public static async Task<Tuple<FilterVariableWrapper, object?>?> GetValue(DashboardVariableModel? compValue,
        cFilterComparison comparison, IEnumerable<DashboardVariableWithValueModel>? variables,
        IEnumerable<DashboardVariableModel> dashboardVariableModels, IServerConnector? connector)
    {
        // In and NotIn compare against a set of values, so only these set the wrapper's
        // multi-select flag.
        var multiSelect = comparison.Comparison is eFieldComparison.In
            or eFieldComparison.NotIn;

        DashboardVariableWithValueModel? valueModel = null;
        // Reuses the sequence when it already is a list, otherwise copies it once, so Any and the
        // search below do not enumerate the source twice.
        var variableList = variables == null
            ? new List<DashboardVariableWithValueModel>()
            : variables as IList<DashboardVariableWithValueModel> ?? variables.ToList();

        // Names match ordinally and case-sensitively; a null compValue searches for a null name.
        if (variables != null && variableList.Any())
            valueModel = variableList
                .Where(m => string.Equals(m.Name, compValue?.Name, StringComparison.Ordinal))
                .FirstOr(null);

        if (valueModel != null)
        {
            // Only comparisons carrying a display field pass DisplayField and SelectedObject into
            // the wrapper; the others get nulls.
            var valueComparison = comparison as CFilterComparisonWithDisplayField;
            var valueWrapper = valueComparison == null
                ? new FilterVariableWrapper(valueModel.Name, comparison.FieldName, null, null, multiSelect)
                : new FilterVariableWrapper(valueModel.Name, comparison.FieldName,
                    valueComparison.DisplayField, valueComparison.SelectedObject, multiSelect);

            // Checkbox variables return their boolean conversion and never read the stored Value.
            if (valueModel is CheckboxDashboardVariableWithValueModel checkboxModel)
                return new Tuple<FilterVariableWrapper, object?>(valueWrapper,
                    new DashboardVariableToBooleanValueConverter().Convert(checkboxModel, typeof(bool), null,
                        null));

            // A variable without an input control has its Value overwritten with the default
            // derived from its definition, so the model keeps that default afterwards.
            if (valueModel.ContentControl.Type == ControlType.None)
                valueModel.Value = new DashboardVariableToDefaultValueConverter(connector).Convert(
                    valueModel.Variable, null, null, null);

            return new Tuple<FilterVariableWrapper, object?>(valueWrapper, valueModel.Value);
        }

        // Reached only when no valued variable matched, and then the plain dashboard variable
        // definitions are searched by the same name rule.
        var variableModel = dashboardVariableModels
            .Where(m => string.Equals(m.Name, compValue?.Name, StringComparison.Ordinal))
            .FirstOr(null);

        if (variableModel == null)
            return null;

        DashboardVariableToDefaultValueConverter converter;
        if (variableModel.Field.Type != eFieldType.RELATED_TABLE)
        {
            converter = new DashboardVariableToDefaultValueConverter(connector);
        }
        else if (variableModel is SelectableDashboardVariableWithValueModel selectableModel)
        {
            await connector!.GetItemValues(selectableModel.Model!, comparison.FieldName, null);
            converter = new DashboardVariableToDefaultValueConverter(connector);
        }
        else
        {
            // Related-table variables that are not selectable need a connector, and without one no
            // value is produced.
            if (connector == null)
                return null;
            converter = new DashboardVariableToDefaultValueConverter(connector);
        }

        var displayComparison = comparison as CFilterComparisonWithDisplayField;
        var wrapper = displayComparison == null
            ? new FilterVariableWrapper(variableModel.Name, comparison.FieldName, null, null, multiSelect)
            : new FilterVariableWrapper(variableModel.Name, comparison.FieldName,
                displayComparison.DisplayField, displayComparison.SelectedObject, multiSelect);

        // The default conversion runs first, and only a null result falls through to the boolean
        // conversion.
        var value = converter.Convert(variableModel.Variable, null, null, null);
        if (value != null)
            return new Tuple<FilterVariableWrapper, object?>(wrapper, value);

        var booleanValue = new DashboardVariableToBooleanValueConverter().Convert(variableModel.Variable,
            typeof(bool), null, null);
        return new Tuple<FilterVariableWrapper, object?>(wrapper, booleanValue);
    }
}
