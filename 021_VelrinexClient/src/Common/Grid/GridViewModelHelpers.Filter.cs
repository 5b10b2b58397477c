/*
 * Builds the filter and variable list for an object-info grid. It takes the filter from the
 * arguments, or loads it from the table's extended XML, then binds and applies the application's
 * dashboard variables. If collected values must be written back into the filter, it applies the
 * variables a second time. The result is a completed copy of the filter without search-text
 * comparisons, paired with the variables deduplicated by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;
using Newtonsoft.Json;
using System.Collections;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Common.Grid.CtorArgs;

namespace Velrinex.Client.Common.Grid
{
    public static partial class GridViewModelHelpers
    {
        private static async Task<Tuple<cFilter, List<DashboardVariableWithValueViewModel>>> SetFilter(ObjectInfoGridArgs args)
        {
            args.Validate();
            cFilter filter = args.Filter;
            if (filter == null)
            {
                // With no filter and no extended XML, the user sees an error and an empty filter
                // is used, so the method still returns a result.
                if (string.IsNullOrEmpty(args.TableExtendedXml))
                {
                    PopUpController.DisplayError(NativeMessageLocalization.GetTextValue(170974, "NativeErrors"), null,
                        Controls.Base.NativeMessageLocalization.GetTextValue(171130, "ExtendedXml"));
                    filter = new cFilter();
                }
                else
                {
                    filter = await args.DashboardVariableRepository().GetFilter(args.Application().Name, args.TableExtendedXml);
                }
            }
            var variableListData = await args.DashboardVariableRepository().GetForApplicationId(args.Application().Id);
            // A repository result that is already a list is reused, and a null result becomes an
            // empty list, so later calls never get null.
            var variableList = (variableListData as IList<DashboardVariableModel>) ?? variableListData?.ToList() ?? new List<DashboardVariableModel>();
            DashboardParserHelpers.BindVariables(filter, variableList);
            var filterWithVariables = await DashboardParserHelpers.ApplyVariables(filter, variableList,
                args.DashboardVariables?.Select(x => x.ToModel()) ?? Enumerable.Empty<DashboardVariableWithValueModel>(),
                args.DashboardVariableRepository());
            var variables = await CollectVariables(variableList, filterWithVariables.Variables, args);
            var hasVariableValues = DashboardVariableViewModelHelpers.GetFilterTextControlTypedVariables<DashboardVariableWithValueViewModel>(variables).Any();
            // Values go into the filter and are applied again when the caller passed no variables
            // but some were collected, or when any filter-text-typed variables exist.
            if ((args.DashboardVariables == null && (variables?.Any() ?? false)) || hasVariableValues)
            {
                DashboardParserHelpers.SetVariableValues(filter, variables, args.Columns);
                filterWithVariables = await DashboardParserHelpers.ApplyVariables(filter, variableList,
                    variables.Select(x => x.ToModel()), args.DashboardVariableRepository());
            }
            // Deduplication keeps the first variable for each key.
            variables = variables.DistinctBy(x => x.Key).ToList();
            var finalFilter = filterWithVariables.Filter.Copy();
            finalFilter = await args.DashboardVariableRepository().CompleteFilter(finalFilter, args.Application().Name);
            finalFilter.RemoveComparisons(x => x.IsSearchText);
            // Column defaults are applied only when no filter-text-typed variable values were
            // found.
            if (!hasVariableValues)
                finalFilter.ApplyDefaults(args.Columns, args.Application().Name);
            return Tuple.Create(finalFilter, variables);
        }
    }
}
