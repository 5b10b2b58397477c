/*
 * Builds grid state from filters and column definitions. ChangeFilterAsync switches the grid to a
 * filter's objects while the grid is marked busy. The IsVariableFilter overloads match variables,
 * used variables, filters and settings by exact, case-sensitive name equality. SetupColumn merges
 * a saved layout column with its column definition into a column view model.
 */
using Velrinex.Client.Common.Grid.CtorArgs;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Grid.ColumnViewModels;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Column;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Variable;

namespace Velrinex.Client.Common.Grid
{
    public static partial class GridViewModelHelpers
    {
        public static async Task ChangeFilterAsync(this GridViewModel gvm,
            SettingObjectModel filter)
        {
            // The using block disposes the busy handle even if SetData throws.
            using (var turner = gvm.BusyTurnerAsync(trueBusyFalseUnBusy:true))
            {
                // The filter name is set before the load is awaited, so it already shows the new
                // filter while data loads.
                gvm.SelectedFilterName = filter.Name;

                await gvm.SetData(filter.ChoosableObjects.Value);
            }
        }

        private static bool IsVariableFilter(this VariableJson vj, DashboardVariableModel variable)
        {
            return vj.Name == variable.Name;
        }
        private static bool IsVariableFilter(this DashboardVariableModel av, UsedVariableModel usedVariable)
        {
            return av.Name == usedVariable.Name;
        }
        private static bool IsVariableFilter(this DashboardVariableWithValueViewModel v, string vmVariableName)
        {
            return v.Name == vmVariableName;
        }
        private static bool IsVariableFilter(this DashboardVariableWithValueViewModel v, DashboardVariableModel variable)
        {
            return v.Name == variable.Name;
        }

        private static bool IsVariableFilter(this SettingObjectModel sf, ObjectInfoGridArgs args, string objectKey)
        {
            // Compares against the string form of the value stored under objectKey in the
            // arguments.
            return sf.Name == args.KeyValues[objectKey].ToString();
        }

        public static GridColumnViewModel SetupColumn(this ColumnJson columnJson, ObjectInfoGridArgs args)
        {
            var col = args.LayoutXml;
            // With no layout, or no layout field matching the column name regardless of case, colf
            // is null.
            var colf = col?.Columns.FirstOrDefault(cx => string.Equals(cx.Field, columnJson.ColumnName, StringComparison.OrdinalIgnoreCase));

            // Takes the larger of Width and MinWidth, and -1 when absent. For example, Width 0 and
            // MinWidth 40 give 40. Math.Max yields NaN if either value is NaN.
            double width = Math.Max(colf?.Width ?? -1, colf?.MinWidth ?? -1);

            // Missing, sub-pixel or NaN widths fall back to the column definition's width.
            if (width < 1.0 || double.IsNaN(width))
            {
                width = columnJson.Width;
            }

            return new GridColumnViewModel
            {
                ColumnName = columnJson.ColumnName,
                Width = width,
                Order = colf?.Order ?? -1,
            };
        }
    }
}
