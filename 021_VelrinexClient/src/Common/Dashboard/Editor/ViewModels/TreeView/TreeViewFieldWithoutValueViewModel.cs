/*
 * View model for a tree-view row where the user picks a tile field, a comparison criterion and a
 * variable, with no literal value. Setting the selected field, the global variable list or the
 * local variable list runs SelectedFieldChanged. It rebuilds the criteria allowed for the field's
 * type, keeps the earlier criterion only if it is still allowed, and then rebuilds the variable
 * choices. Setting Criteria writes through to the row model and raises ChangeTreeViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView
{
    public class TreeViewFieldWithoutValueViewModel : TreeViewRowViewModel
    {
        private readonly ObservableCollection<CriteriaWrapper> _availableCriterias;
        private readonly ObservableCollection<DashboardVariableViewModel> _availableVariables;
        private TileFieldViewModel _selectedField;
        private RoutedEventHandler _onChangeTileModel;
        private IEnumerable<TileFieldViewModel> _availableFields;
        private IEnumerable<DashboardVariableModel> _allVariables;
        private IEnumerable<VariableModel> _localVariables;

        public TreeViewFieldWithoutValueViewModel()
        {
            _availableCriterias = new ObservableCollection<CriteriaWrapper>();
            _availableVariables = new ObservableCollection<DashboardVariableViewModel>();
        }

        /// <summary>
        /// RowModel cast to the field-without-value model; it is null when no row model of that
        /// type is set, so Criteria and SelectedField need the row model first.
        /// </summary>
        private TreeViewFieldWithoutValueModel TileModel => RowModel as TreeViewFieldWithoutValueModel;
        public IEnumerable<DashboardVariableModel> AllVariables
        {
            get => _allVariables;
            set
            {
                _allVariables = value;
                OnPropertyChanged(nameof(AllVariables));
                SelectedFieldChanged();
            }
        }
        public IEnumerable<VariableModel> LocalVariables
        {
            get => _localVariables;
            set
            {
                _localVariables = value;
                OnPropertyChanged(nameof(LocalVariables));
                SelectedFieldChanged();
            }
        }
        public CriteriaWrapper Criteria
        {
            get => TileModel.Criteria;
            set
            {
                TileModel.Criteria = value;
                OnPropertyChanged(nameof(Criteria));
                // This raises the change event on every assignment, including the clear and
                // restore inside SelectedFieldChanged.
                FireChangeTreeViewModel();
            }
        }
        public TileFieldViewModel SelectedField
        {
            // The match is found lazily and cached: it is the available field whose model compares
            // equal with == to the tile's stored field. If nothing matches, the cache stays null
            // and the search runs again on the next read. Assigning AvailableFields later does not
            // reset the cache.
            get => _selectedField ?? (_selectedField = AvailableFields?.FirstOrDefault(f => f.TileFieldModel == TileModel.SelectedField));
            set
            {
                _selectedField = value;
                // The value must not be null, because its model is written straight into the tile
                // model.
                TileModel.SelectedField = value.TileFieldModel;
                OnPropertyChanged(nameof(SelectedField));

                SelectedFieldChanged();
            }
        }
        public IEnumerable<TileFieldViewModel> AvailableFields
        {
            get => _availableFields;
            set
            {
                _availableFields = value;
                OnPropertyChanged(nameof(AvailableFields));
            }
        }
        public ObservableCollection<CriteriaWrapper> AvailableCriterias => _availableCriterias;
        public ObservableCollection<DashboardVariableViewModel> AvailableVariables => _availableVariables;
        public event RoutedEventHandler ChangeTreeViewModel
        {
            add
            {
                // Lock-free subscribe: the loop reads the current delegate, builds the combined
                // one, and stores it only if no other thread changed the field in between;
                // otherwise it retries.
                RoutedEventHandler handler, tmp;
                do
                {
                    handler = _onChangeTileModel;
                    tmp = (RoutedEventHandler)Delegate.Combine(handler, value);
                } while (handler != System.Threading.Interlocked.CompareExchange(
                    ref _onChangeTileModel,
                    tmp,
                    handler));
            }
            remove
            {
                // Same compare-and-swap retry loop as add, using Delegate.Remove.
                RoutedEventHandler handler, tmp;
                do
                {
                    handler = _onChangeTileModel;
                    tmp = (RoutedEventHandler)Delegate.Remove(handler, value);
                } while (handler != System.Threading.Interlocked.CompareExchange(
                    ref _onChangeTileModel,
                    tmp,
                    handler));
            }
        }

        /// <summary>
        /// Sets the variable list before the row model is given, so it does not run the refresh
        /// of AllVariables, which reads the row model.
        /// </summary>
        public void Init(IEnumerable<DashboardVariableModel> allVariables)
        {
            _allVariables = allVariables;
        }

        protected virtual void SelectedFieldChanged()
        {
            _availableCriterias.Clear();

            // The current criterion is saved, then cleared so the tile never keeps a criterion the
            // new field type does not offer.
            var criteria = Criteria;
            Criteria = null;

            // With no field or field model, the criteria list stays empty and the criterion stays
            // null.
            if (SelectedField?.TileFieldModel == null) return;

            foreach (var v in CriteriaWrapper.GetCriteriasToType(SelectedField.FieldType)) _availableCriterias.Add(v);

            // Contains uses CriteriaWrapper equality, so the earlier criterion comes back only
            // when the new field type still offers it.
            if (_availableCriterias.Contains(criteria))
            {
                Criteria = criteria;
            }

            AvailableVariables.Clear();
            // Global variables are filtered by the field type and by the restored criterion, which
            // may be null.
            AvailableVariables.AddRange(AllVariables
                .GetVariablesForField(SelectedField.FieldType, Criteria)
                .Select(a => new DashboardVariableViewModel
                {
                    Connector = Connector,
                    VariableModel = a
                }));

            // Local variables are optional; when there are none, only global variables are
            // offered.
            if (LocalVariables == null || !LocalVariables.Any()) return;

            // A local variable fits when its type is equal to the field's type. Integer also fits
            // a Double field, and Text and GUID fit each other both ways. A Double local does not
            // fit an Integer field. The name is wrapped in @ markers, so "Count" becomes
            // "@Count@", and only Name is set on the new model.
            AvailableVariables.AddRange(LocalVariables
                .Where(a => a.FieldType == SelectedField.FieldType
                            || (a.FieldType == eFieldType.Integer && SelectedField.FieldType == eFieldType.Double)
                            || (a.FieldType == eFieldType.Text && SelectedField.FieldType == eFieldType.GUID)
                            || (a.FieldType == eFieldType.GUID && SelectedField.FieldType == eFieldType.Text))
                .Select(a => new DashboardVariableViewModel
                {
                    Connector = Connector,
                    VariableModel = new DashboardVariableModel
                    {
                        Name = $"@{a.Name}@"
                    }
                }));
        }
        protected void FireChangeTreeViewModel()
        {
            // With no subscribers nothing is raised. Otherwise handlers get this row as sender and
            // empty RoutedEventArgs.
            if (_onChangeTileModel == null) return;
            _onChangeTileModel(this, new RoutedEventArgs());
        }
    }
}
