/*
 * Keeps a queryable tile's field list in step with its tile model. A lazily built collection of
 * field view models wraps the tile's selected database fields, and every change to that collection
 * writes the full list back to the tile. Assigning TileModel discards the cached collection, so
 * the next read rebuilds it from the new tile. Choosing a different database object clears the
 * fields.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
    public class FieldsSettingsViewModel : ModelBase
    {
        private bool _aggregationVisible;
        private IServerConnector _connector;

        private TileFieldViewModel _selectedField;
        private ObservableCollection<TileFieldViewModel>? _selectedTileFields;
        private string? _selectedTileQuery;
        private QueryableTileModel? _tileModel;

        public QueryableTileModel? TileModel
        {
            get => _tileModel;
            set
            {
                _tileModel = value;
                // Unsubscribing stops the discarded collection from writing into the newly
                // assigned tile model.
                if (_selectedTileFields != null) _selectedTileFields.CollectionChanged -= OnCollectionChanged;
                _selectedTileFields = null;
                _selectedTileQuery = null;
                OnPropertyChanged(nameof(SelectedTileFields));
                // The current object name is remembered so a later selection can be compared with
                // it.
                if (value.SelectedDatabaseObject != null) _selectedTileQuery = value.SelectedDatabaseObject.Name;
            }
        }

        public IServerConnector Connector
        {
            get => _connector;
            set
            {
                _connector = value;
                OnPropertyChanged(nameof(Connector));
            }
        }

        public DatabaseObjectModel SelectedDatabaseObject
        {
            get => TileModel.SelectedDatabaseObject;
            set
            {
                TileModel.SelectedDatabaseObject = value;
                OnPropertyChanged(nameof(TileModel));
                // This runs before the stored name is updated, so the comparison uses the previous
                // name: "Orders" to "Orders" keeps the fields, while "Orders" to "Customers"
                // clears them, and that clear empties the tile's field list.
                OnSelectedQueryChanged(_selectedTileQuery, value?.Name);
                _selectedTileQuery = value?.Name;
            }
        }

        public TileFieldViewModel SelectedField
        {
            get => _selectedField;
            set
            {
                _selectedField = value;
                OnPropertyChanged(nameof(SelectedField));
            }
        }

        public ObservableCollection<TileFieldViewModel> SelectedTileFields
        {
            get
            {
                if (_selectedTileFields == null)
                {
                    _selectedTileFields = new ObservableCollection<TileFieldViewModel>();
                    if (TileModel.SelectedDatabaseFields != null)
                        _selectedTileFields.AddRange(TileModel.SelectedDatabaseFields.ToList()
                            .Select(stf => new TileFieldViewModel(stf, Connector, TileModel)));
                    // The handler is attached only after the initial fill, so building the
                    // collection does not write the same fields back to the tile.
                    _selectedTileFields.CollectionChanged += OnCollectionChanged;
                }

                return _selectedTileFields;
            }
        }

        public bool AggregationVisible
        {
            get => _aggregationVisible;
            set => _aggregationVisible = value;
        }

        private void OnSelectedQueryChanged(string? oldValue, string? newValue)
        {
            // A null previous name always clears, even when the new name is also null.
            if (oldValue == null || oldValue != newValue) SelectedTileFields.Clear();
        }

        private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // The tile's list is rebuilt from the whole collection rather than from the change
            // details in e.
            TileModel.SelectedDatabaseFields = SelectedTileFields.Select(stf => stf.TileFieldModel).ToList();
        }
    }
}
