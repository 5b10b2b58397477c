/*
 * Builds and configures the column view models of a list tile. Columns come either from the
 * selected list design, ordered by visible index, or from the tile's selected database fields.
 * They are then sized, captioned and formatted according to the tile's source type. Columns can
 * also be appended from the fields of a server data table, including one returned when a Lua
 * script run by the tile completes. DataRows exposes the tile's data source as a sequence of rows.
 */
using System.Linq;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.IO;
using System.ComponentModel.DataAnnotations;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System;
using Velrinex.Client.Common.Cache;
using Velrinex.Client.Common.Wrappers;
using DevExpress.Xpf.Core.Native;
using System.Windows;
using DevExpress.Mvvm;
using Velrinex.Client.Common.Dashboard;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Windows.Controls.Lua;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.Column;
using Velrinex.Client.Common.Grid;
using Velrinex.Client.Common.Grid.ColumnViewModels;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Newtonsoft.Json;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using static Velrinex.Client.Common.Utils.StringHelper;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public partial class ListViewModel : RefreshableTileViewModel
    {
        /// <summary>
        /// The tile the factory builds for this model, hosted by the parent in the given layout.
        /// </summary>
        public ListViewModel(ListModel model, Interfaces.IParent parent, TileLayoutControlViewModel layoutControl) : this()
        {
            // Chains to the parameterless constructor first, then passes the model, parent and
            // layout to Initialize.
            Initialize(model, parent, layoutControl);
        }

        private void BuildColumns()
        {
            // With a design, field names follow its column order, so columns with VisibleIndex 2,
            // 0, 1 yield their names in the order 0, 1, 2. Without one, each database field name
            // is used once, so a field selected twice gives a single column.
            var fields = SelectedListDesign != null ?
                SelectedListDesign.Columns
                    .OrderBy(x => x.VisibleIndex)
                    .Select(x => x.FieldName) :
                TileModel.SelectedDatabaseFields.Select(x => x.FieldName)
                    .Distinct();

            // Replaces TileFields with fresh columns whose header is the title-cased field name
            // and whose font size is 9.
            TileFields = fields.Select(x => new ListTileColumnViewModel(new ColumnXml(){
                Header = x.ToTitle(), FontSize = 9, FieldName = x
            })).ToList();
        }

        private void ApplyListTileSettings()
        {
            foreach (var column in TileFields)
            {
                var columnXml = SelectedListDesign?.Columns?.FirstOrDefault(x => x.FieldName == column.FieldName);

                // The design width never falls below its minimum, so Width 40 with MinWidth 60
                // gives 60. The source-specific values below may overwrite it.
                if (columnXml != null)
                    column.Width = Math.Max(columnXml.Width, columnXml.MinWidth);

                // The source type is read for each column by converting the value source's Type
                // into the list tile enum.
                var source = (ListTileSource)ValueSource.Type;

                if (source == ListTileSource.DatabaseObject)
                {
                    if (TileModel.SelectedDatabaseFields.All(x => x.FieldName != column.FieldName))
                        return;

                    // Single throws if the same field name was selected more than once, even
                    // though the check above found a match.
                    var tileField = TileModel.SelectedDatabaseFields.Single(x => x.FieldName == column.FieldName);

                    column.Width = tileField.Width;
                    column.DisplayName = tileField.FieldCaption;
                    column.HorizontalAlignment = tileField.Alignment;
                    column.FormatString = tileField.FormatString;
                    column.IsVisible = tileField.Visible;
                    continue;
                }

                FieldModel field;

                // Designs and Lua SQL sources take their settings from SqlFields, while Lua data
                // tables use LuaFields.
                if (source == ListTileSource.XmlObjectDesign || source == ListTileSource.LuaSql)
                {
                    if (SqlFields.All(x => x.Name != column.FieldName))
                        return;

                    field = SqlFields.Single(x => x.Name == column.FieldName);
                }
                else if (source == ListTileSource.LuaDataTable)
                {
                    if (LuaFields.All(x => x.Name != column.FieldName))
                        return;

                    field = LuaFields.Single(x => x.Name == column.FieldName);
                }
                else
                {
                    return;
                }

                // Unlike the database branch, this leaves alignment and visibility unchanged, and
                // the int cast drops any fractional part of the width.
                column.Width = (int)field.Width;
                column.DisplayName = field.Header;
                column.FormatString = field.FormatString;
            }
        }

        public IEnumerable<IDataRow> DataRows
        {
            get
            {
                // A data table yields its Rows; any other source must be an enumerable of rows, or
                // the cast throws.
                if (DataSource is IDataTable dataTable)
                    return dataTable.Rows;

                return ((IEnumerable)DataSource).Cast<IDataRow>();
            }
        }

        private async Task LoadValue(Task<ServerConnectorDataTable> dataTable)
        {
            if (dataTable == null)
                return;

            // Appends rather than replaces, so existing columns stay; each header is the field's
            // description or name, title-cased.
            TileFields.AddRange(dataTable.Result.Fields.Values.Select(x => new ListTileColumnViewModel(new ColumnXml() { Header = x.DescriptionOrName.ToTitle(), FontSize = 9, FieldName = x.Name })));
            return;
        }

        public async Task<T> RunLuaScript<T>(IServerConnector connector, string luaScript) where T : class
        {
            var luaTask = new LuaTask(LuaFactory.Create(connector, Parent, TileCaption));
            // When the task completes, a data-table result is turned into appended columns through
            // LoadValue.
            luaTask.TaskCompleted += OnLuaTaskCompleted<T>;
            return await luaTask.StartAsync<T>(connector, luaScript);
        }

        /// <summary>
        /// Results other than a server data table are ignored.
        /// </summary>
        private void OnLuaTaskCompleted<T>(object sender, LuaTaskEventArgs eventArgs) where T : class
        {
            if (eventArgs.Result is ServerConnectorDataTable dataTable)
                LoadValue(Task.FromResult(dataTable));
        }

        public ListViewModel()
        {
        }

        /// <summary>
        /// Returns the existing grid view model rather than building a new one.
        /// </summary>
        public GridViewModel CreateGridViewModel()
        {
            return GridViewModel;
        }

        private async ValueTask<bool> LoadSelectedListDesign()
        {
            var dashboard = LayoutControl;

            if (dashboard != null)
                return true;

            ListViewModel viewModel = this;
            // Locates the cached layout file for the selected design through the cache service,
            // then waits to read it if the file is locked.
            var download = new LockedFileDownloadController(
                await new Velrinex.Client.Common.Cache.CacheService(viewModel.Connector).GetListLayoutCacheFile(viewModel.SelectedListDesign), viewModel.Connector);
            if (download.IsLocked)
            {
                await download.WaitForLockOnFileAndRead();
            }

            return true;
        }
    }
}
