using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Grid.ColumnViewModels;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Basics.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Database;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public partial class ListViewModel : RefreshableTileViewModel
    {
        public Velrinex.Database.cFields Fields
        {
            get { return _fields; }
            set
            {
                _fields = value;
                OnPropertyChanged();
            }
        }

        private object dataSource;
        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                OnPropertyChanged();
            }
        }

        public bool IsListDesign
        {
            get => TileModel?.SelectedListDesign != null;
        }

        public IEnumerable<FieldModel> LuaFields
        {
            get => TileModel?.LuaFields;
        }

        public SettingObjectModel SelectedListDesign
        {
            get => TileModel?.SelectedListDesign;
            set
            {
                TileModel.SelectedListDesign = value;
                OnPropertyChanged();
            }
        }

        private MVMCollectionSyncher<TileFieldModel> selectedDatabaseFields;
        public MVMCollectionSyncher<TileFieldModel> SelectedDatabaseFields
        {
            // Created lazily over the model's collection; if TileModel is null at the first read,
            // the syncher wraps null and is kept until a non-null value is assigned.
            get => selectedDatabaseFields ?? (selectedDatabaseFields = new MVMCollectionSyncher<TileFieldModel>(TileModel?.SelectedDatabaseFields));
            set
            {
                // Null assignments are ignored, so the current syncher cannot be dropped this way;
                // a replaced syncher is disposed before the new one is stored.
                if (value == null)
                {
                    return;
                }
                selectedDatabaseFields?.Dispose();
                selectedDatabaseFields = value;
                OnPropertyChanged();
            }
        }

        public bool ShowColumnHeader
        {
            get => TileModel?.HeadersEnabled ?? false;
            set
            {
                // Skipping equal values avoids a change notification; the setter requires a
                // TileModel, unlike the getter, which falls back to false.
                if (TileModel.HeadersEnabled == value)
                    return;

                TileModel.HeadersEnabled = value;
                OnPropertyChanged();
            }
        }

        public List<FieldModel> SqlFields
        {
            get => TileModel?.SqlFields;
            set
            {
                TileModel.SqlFields = value;
                OnPropertyChanged();
            }
        }

        public ListModel TileModel
        {
            // The model is the base tile's model; any other model type makes this null, and
            // members reading TileModel with "?." then return null or false.
            get => base.TileModel as ListModel;
            set
            {
                base.TileModel = value;
                OnPropertyChanged();
            }
        }

        public ListTileSourceWrapper ValueSource
        {
            get => TileModel?.ValueSource;
            set
            {
                // A null stored source is always replaced, so assigning null to a null source
                // still sets it and raises a change notification.
                if (TileModel?.ValueSource == null || !TileModel.ValueSource.Equals(value))
                {
                    TileModel.ValueSource = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ListTileColumnViewModel> TileFields { get; private set; }
        public List<GridColumnViewModel> ColumnViewModels { get; private set; }
        public LayoutSettingsXml LayoutSettingsXml => TileModel?.LayoutSettingsXml;

        public event ReloadLayoutEventHandler ReloadLayout;
        public cFields _fields;
        private bool isInitialized;

        protected virtual void OnReloadLayout(ReloadLayoutEventArgs e)
        {
            var handler = ReloadLayout;
            if (handler == null)
                return;

            handler(this, e);
        }

        /// <summary>
        /// Asks the view for its current layout and stores it on the model only if the view
        /// returned a non-empty layout different from the stored one; returns true only when the
        /// stored layout actually changed.
        /// </summary>
        internal bool TryRaiseReloadLayout()
        {
            var settings = new ReloadLayoutEventArgs();

            OnReloadLayout(settings);

            // A view with no handler, or one that leaves LayoutSettings empty, never clears the
            // stored layout.
            if (string.IsNullOrEmpty(settings.Layout))
                return false;

            if (TileModel.LayoutSettings == settings.Layout)
                return false;

            TileModel.LayoutSettings = settings.Layout;

            return true;
        }

        /// <summary>
        /// Returns null when there is no server connector, and an empty string once the data table
        /// is loaded and the layout has been re-read from the view.
        /// </summary>
        public override async Task<object> LoadData(bool force = false)
        {
            var connector = Connector;
            if (connector == null)
                return null;

            var sqlText = TileModel.SqlText;

            var dataTableTask = QueryDataTableAsync(connector, sqlText);

            await LoadDataSource(dataTableTask);

            // Runs after the table is stored, so the view reports its layout for the new data; the
            // result is not used here.
            TryRaiseReloadLayout();

            return string.Empty;
        }

        private async Task LoadDataSource(Task<ServerConnectorDataTable> dataTableTask)
        {
            DataSource = await dataTableTask;
        }

        private async Task<ServerConnectorDataTable> QueryDataTableAsync(IServerConnector connector, string sqlText)
        {
            return await connector.GetDataTableAsync(sqlText);
        }

        protected async Task<ServerConnectorDataTable> GetDatabaseObjectDataTable(IServerConnector connector, FinalFilterWithVariablesModel filter)
        {
            var dataTable = await connector.GetDataTableAsync(TileModel.SelectedDatabaseObject.Name, Fields.Keys, filter.Filter);

            return dataTable;
        }

        protected async Task<FinalFilterWithVariablesModel> LoadListDesign(IServerConnector connector)
        {
            var finalFilter = TileModel.Filter;
            return await LoadListDesignSqlPart(connector, finalFilter);
        }

        /// <summary>
        /// Opens only the record behind the first selected field; with no selection it does
        /// nothing. Being async void, any exception from opening is not returned to the caller.
        /// </summary>
        public override async void ClickTile()
        {
            if (SelectedDatabaseFields == null || SelectedDatabaseFields.Count <= 0)
            {
                return;
            }
            var db = Misc.getDatabaseHub();
            // The hub is given this tile's server connector before the record is opened through
            // it.
            db.Connector = Server.Connector;
            await DatabaseObjectOpener.OpenDatabaseFormFromObject(db, SelectedDatabaseFields[0].RecordKey);
        }

        private async Task InitializeAsync()
        {
            // The cached table is dropped first so stale rows are not shown while the fields and
            // layout are rebuilt.
            DataSource = null;

            // Fields are fetched only once, from the first selected field; later calls keep the
            // existing value.
            if (_fields == null && SelectedDatabaseFields != null && SelectedDatabaseFields.Count > 0)
            {
                Fields = await GetFieldsAsync(SelectedDatabaseFields[0]);
            }

            TryRaiseReloadLayout();
        }

        /// <summary>
        /// Tile fields are rebuilt from scratch, and the column list is then copied from them, so
        /// both lists stay the same length and order.
        /// </summary>
        public void ResetTileFields()
        {
            ClearTileFields();
            CreateTileFields();
            ColumnViewModels = TileFields.Cast<GridColumnViewModel>().ToList();
        }

        /// <summary>
        /// The tile's filter with the values the dashboard's variables hold, and the variables it
        /// uses.
        /// </summary>
        private async Task<FinalFilterWithVariablesModel> LoadListDesignSqlPart(IServerConnector connector, cFilter filter)
        {
            var variables = (await GetAllVariables()).Select(v => v.VariableModel);
            var values = DashboardVariables.Select(dv => dv.VariableModel);
            return await DatabaseHelper.GetFinalFilterWithVariables(filter, variables, values, connector);
        }

        /// <summary>
        /// The fields of the database object the tile field belongs to (the tile's object), only
        /// those the tile selected.
        /// </summary>
        private async Task<cFields> GetFieldsAsync(TileFieldModel field)
        {
            var objectFields = await Connector.GetObjectFields(TileModel.SelectedDatabaseObject.Name);
            var fields = new cFields();
            foreach (var tileField in SelectedDatabaseFields)
            {
                if (objectFields.TryGetValue(tileField.FieldName, out var objectField))
                    fields[tileField.FieldName] = objectField;
            }
            return fields;
        }

        private void ClearTileFields()
        {
            TileFields = new List<ListTileColumnViewModel>();
        }

        /// <summary>
        /// One column per selected field, in the order of the selection.
        /// </summary>
        private void CreateTileFields()
        {
            foreach (var tileField in SelectedDatabaseFields)
            {
                TileFields.Add(new ListTileColumnViewModel
                {
                    FieldName = tileField.FieldName,
                    DisplayName = string.IsNullOrEmpty(tileField.Text) ? tileField.FieldCaption : tileField.Text,
                    FieldType = tileField.FieldType,
                    FormatString = tileField.FormatString,
                    IsVisible = tileField.Visible,
                    Width = tileField.Width
                });
            }
        }
    }
}
