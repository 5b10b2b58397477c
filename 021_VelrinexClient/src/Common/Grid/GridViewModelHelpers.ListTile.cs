/*
 * Builds and refreshes tile-type grid view models from list tile view models, and adds two private
 * helpers for grid data. UpdateListTile copies object info, the layout view, format conditions and
 * sort infos onto an existing grid. CreateListTile runs that same update on a newly created tile
 * grid. FetchColumns turns a setting object's stored column definitions into column view models
 * ordered by position, trying the JSON list first and then layout-settings XML.
 * AddOrUpdateVariableValues keeps a dashboard variable list in step with the variables a filter's
 * constant values use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Velrinex.Client.Common.Grid.ColumnViewModels;
using Velrinex.Client.Common.Grid.CtorArgs;
using Velrinex.Client.Common.Grid.Instruments;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Column;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Database;
using Velrinex.Types;


namespace Velrinex.Client.Common.Grid
{
    public static partial class GridViewModelHelpers
    {
        private static void AddOrUpdateVariableValues(this cFilter? filter, List<DashboardVariableWithValueViewModel>? dashboardVariables, cFilterComparison? comparison)
        {
            // A null target list means there is nowhere to record values, so nothing happens; a
            // null filter yields an empty variable list and likewise no change.
            if(dashboardVariables == null) return;

            foreach (var usedVariable in filter?.GetConstantValues()?.GetUsedVariables() ?? new List<DashboardVariableModel>())
            {
                // Matches by the OriginModel reference; SingleOrDefault throws if two entries
                // share the same origin model.
                var dashboardVariable = dashboardVariables.SingleOrDefault(v => v.OriginModel == usedVariable);
                if (dashboardVariable != null)
                    dashboardVariable.SetChildModelValue(comparison);
                else
                    dashboardVariables.Add(new VariableViewModelParametersWrapper(usedVariable.Into(new VariableWithValueParametersWrapper().SetVariableWithValueValue(comparison))).Into<DashboardVariableWithValueViewModel>());
            }
        }

        /// <summary>
        /// Any exception thrown while parsing is held until the end, so both failure paths leave
        /// through the same diagnostic throw below.
        /// </summary>
        private static List<GridColumnViewModel> FetchColumns(ObjectInfoGridArgs args)
        {
            Exception? exception = null;
            List<GridColumnViewModel>? columnViewModels = null;

            try
            {
                var columnJsons = args.SettingObjectModel.SettingData?.ValueJsonList.Into<JsonElementList<ColumnJson>>();
                columnViewModels = columnJsons?.Select(cj => cj.Into<GridColumnViewModel>()).OrderBy(cVm => cVm.Position).ToList();

                // The JSON list wins whenever it yields at least one column; an empty JSON result
                // counts the same as a missing one and falls back to XML.
                if (columnViewModels == null || !columnViewModels.Any())
                {
                    var layoutSettingsXml = args.SettingObjectModel?.LayoutSettingValue?.Into<XElementList<Common.Parsing.ConcreteParsers.LayoutSettings.Column.ColumnXml>>();
                    // XML columns are sorted before projection, and the data field name is passed
                    // through AddBrackets.
                    columnViewModels = layoutSettingsXml?.OrderBy(cx => cx.Position).Select(cx => new GridColumnViewModel
                    {
                        DisplayName = cx.ColumnText,
                        DataColumn = cx.ColumnDataField.AddBrackets(),
                        Position = cx.Position
                    }).ToList();
                }
            }
            catch (Exception e)
            {
                exception = e;
            }

            var hasNoColumns = columnViewModels == null || !columnViewModels.Any();
            if (hasNoColumns || exception != null)
            {
                var message = hasNoColumns
                    ? ExceptionTexts.NoColumnsWithErrors
                    : ExceptionTexts.ColumnError;

                // A caught exception is rethrown itself with the setting object's identifying
                // fields attached; otherwise an InvalidOperationException carries the message.
                throw (exception ?? new InvalidOperationException(message)).WithData(new
                    {
                        SettingObjectTypePath = args.SettingObjectModel?.CreateParameters?.AppObjectTypePath,
                        SettingObjectNumber = args.SettingObjectModel?.CreateParameters?.AppObjectNumber,
                        SettingObjectAppObjectNumber = args.SettingObjectModel?.CreateParameters?.ParentAppObjectNumber,
                        SettingObjectSettingType = args.SettingObjectModel?.CreateParameters?.SettingType,
                        SettingObjectLayoutSettingValue = args.SettingObjectModel?.LayoutSettingValue,
                        SettingObjectValueJsonList = args.SettingObjectModel?.SettingData?.ValueJsonList,
                        ObjectInfos = args.SettingObjectModel?.OwnerObjectInfos
                    }
                );
            }

            // Never null or empty here, because both cases throw above.
            return columnViewModels;
        }

        public static GridViewModel CreateListTile(ListViewModel listTileViewModel)
        {

            // Creates the grid as GridType.Tile and fills it through the same path used to refresh
            // an existing one.
            return GridViewModel.Create(GridType.Tile).UpdateListTile(listTileViewModel);
        }

        public static GridViewModel UpdateListTile(this GridViewModel gvm, ListViewModel listTileViewModel)
        {
            gvm.UpdateObjectInfo(listTileViewModel.OriginObjectInfoList);
            gvm.UpdateLayoutSettings(listTileViewModel.LayoutSettingValue?.View?.View);
            gvm.FormatConditions.UpdateFormatConditions(listTileViewModel.LayoutSettingValue?.View?.FormatConditions);
            gvm.SortInfos.UpdateSortInfos(listTileViewModel.LayoutSettingValue?.SortInfo);
            // Returns the same instance it was given, so calls can be chained.
            return gvm;
        }
    }
}
