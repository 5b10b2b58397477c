/*
 * Turns a stored filter into a flat list of tree-view row view models, where the nesting is
 * carried by each row's ParentId rather than by child collections. The constructor only stores its
 * inputs. Initialize must run before TreeViewRows is read: it adds a root group row, then walks
 * the filter's comparisons recursively and appends one row per comparison, so every parent row is
 * listed before its descendants. All rows share the same connector, database object name and
 * variable lists, and the implicit conversion copies the finished list into an
 * ObservableCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.TreeViewModels;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Wrappers;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Models.TreeViewModels;
using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace DashboardTreeBuilder
{
    class FilterTreeBuilder
    {
        private readonly cFilter _filter;
        private readonly TileFieldFilterViewModel vm;
        private readonly IEnumerable<DashboardVariableModel> allVaribales;
        private readonly IEnumerable<VariableModel> localVariables;
        /// <summary>
        /// Stays null until Initialize runs, then holds the root group followed by its rows in
        /// depth-first order.
        /// </summary>
        public List<TreeViewRowViewModel> TreeViewRows { get; private set; }

        public FilterTreeBuilder(cFilter filter, TileFieldFilterViewModel vm, IEnumerable<DashboardVariableModel> allVaribales, IEnumerable<VariableModel> localVariables = null)
        {
            // With a null filter no field is assigned, so the filter, vm and both variable
            // sequences stay null.
            if (filter == null) return;

            this.vm = vm;
            this._filter = filter;
            this.allVaribales = allVaribales;
            this.localVariables = localVariables;
        }

        /// <summary>
        /// Each call replaces TreeViewRows with a new list, so a second call rebuilds the rows
        /// rather than appending. GetOperator is evaluated as an argument before GoThrought runs,
        /// which puts the root group into the list first and passes its id as the parent of the
        /// top-level rows.
        /// </summary>
        public async Task Initialize()
        {
            TreeViewRows = new List<TreeViewRowViewModel>();

            // Without a selected database object the list stays empty, with no root group either.
            if (vm.SelectedDatabaseObject == null) return;

            TreeViewRows.AddRange(await GoThrought(_filter, GetOperator(_filter), vm.Connector, vm.SelectedDatabaseObject.Name,
                allVaribales, localVariables));
        }

        /// <summary>
        /// Returns null, not an empty collection, for a null builder or one whose Initialize has
        /// not run. Otherwise the rows are copied, so later changes to TreeViewRows do not reach
        /// the returned collection.
        /// </summary>
        public static implicit operator ObservableCollection<TreeViewRowViewModel>(FilterTreeBuilder obj)
        {
            if (obj?.TreeViewRows != null)
            {
                return new ObservableCollection<TreeViewRowViewModel>(obj.TreeViewRows);
            }

            return null;
        }

        /// <summary>
        /// Adds the root group to TreeViewRows as a side effect and returns its id, so TreeViewRows
        /// must already exist. The group's conjunction is taken from the first comparison. A filter
        /// with no comparisons defaults to AND.
        /// </summary>
        private string GetOperator(cFilter filter)
        {
            var parent = new TreeViewGroupViewModel
            {
                RowModel = new TreeViewGroupModel()
                {
                    Id = Guid.NewGuid().ToString(),
                    SelectedConjunction = filter.Comparisons.FirstOr(null) != null ? filter.Comparisons.First().Conjunction.ToOperator() : new OperatorWrapper() { Type = Operator.AND }
                }
            };
            TreeViewRows.Add(parent);

            return parent.Id;
        }

        /// <summary>
        /// Returns the rows for one filter level in comparison order. A nested filter contributes
        /// its group row followed immediately by all rows from the recursive call, so the result is
        /// depth-first. Every non-group comparison yields exactly one row whose ParentId is
        /// parentId.
        /// </summary>
        private async Task<IEnumerable<TreeViewRowViewModel>> GoThrought(cFilter filter, string parentId, IServerConnector connector, string baseObjectName,
            IEnumerable<DashboardVariableModel> allVariables, IEnumerable<VariableModel> localVariables)
        {
            List<TreeViewRowViewModel> allNetsins = new List<TreeViewRowViewModel>();
            // Materializes each variable sequence once, reusing it when it is already an IList and
            // replacing null with an empty list. Recursive calls receive these lists, so the same
            // instances are shared by every row at every depth.
            IList<DashboardVariableModel> allVariablesList = allVariables != null ? allVariables as IList<DashboardVariableModel> ?? allVariables.ToList() : new List<DashboardVariableModel>();
            IList<VariableModel> localVariablesList = localVariables != null ? localVariables as IList<VariableModel> ?? localVariables.ToList() : new List<VariableModel>();

            foreach (var comparison in filter.Comparisons)
            {
                // Subfilter comparisons are checked before anything else and never reach the field
                // or nested-filter handling below.
                if (comparison is CSubfilterComparison subfilterComparison)
                {
                    DashboardVariableViewModel subfilterVariable = subfilterComparison.Subfilter;
                    // This sets the control type on the subfilter variable held by the comparison
                    // itself, not on a copy made here.
                    subfilterVariable.ControlType = new ControlTypeWrapper() { Type = ControlType.ComboBox };

                    allNetsins.Add(new TreeViewSubfilterViewModel
                    {
                        AllVariables = allVariablesList,
                        LocalVariables = localVariablesList,
                        RowModel = new TreeViewSubfilterModel()
                        {
                            Id = Guid.NewGuid().ToString(),
                            ParentId = parentId
                        },
                        Variable = subfilterVariable
                    });

                    continue;
                }

                // The group is added before awaiting the recursion so it precedes its children in
                // the list. Its conjunction follows the same first-comparison-or-AND rule as the
                // root.
                if (comparison.Filter != null)
                {
                    TreeViewGroupViewModel group = new TreeViewGroupViewModel
                    {
                        RowModel = new TreeViewGroupModel()
                        {
                            Id = Guid.NewGuid().ToString(),
                            ParentId = parentId,
                            SelectedConjunction = comparison.Filter.Comparisons.FirstOr(null) != null ? comparison.Filter.Comparisons.First().Conjunction.ToOperator() : new OperatorWrapper() { Type = Operator.AND }
                        }
                    };

                    allNetsins.Add(group);

                    var del = await GoThrought(comparison.Filter, group.Id, connector, baseObjectName, allVariablesList, localVariablesList);
                    allNetsins.AddRange(del);
                    continue;
                }

                // Operands that are dashboard variables are wrapped in a view model bound to the
                // connector. Any other value, including null, is passed through unchanged.
                object leftOperand = comparison.ComparisonValue;
                var foundOperatorVariable = comparison.ComparisonValue as DashboardVariableModel;

                if (foundOperatorVariable != null)
                {
                    leftOperand = new DashboardVariableViewModel
                    {
                        Connector = connector,
                        VariableModel = foundOperatorVariable
                    };
                }

                object rightOperand = comparison.ComparisonValue2;
                var foundOperatorVariable2 = comparison.ComparisonValue2 as DashboardVariableModel;

                if (foundOperatorVariable2 != null)
                {
                    rightOperand = new DashboardVariableViewModel
                    {
                        Connector = connector,
                        VariableModel = foundOperatorVariable2
                    };
                }

                cField result = null;

                // An empty or null field name skips the lookup, so the row's TileFieldModel wraps
                // a null field.
                if (!string.IsNullOrEmpty(comparison.FieldName))
                {
                    result = await vm.Connector.GetFieldInDatabaseObject(vm.SelectedDatabaseObject.Name, comparison.FieldName, null);
                }

                TileFieldModel tileField = new TileFieldModel(result, 0);
                // The criteria picks the row shape. BETWEEN gets a two-value row, IS_EMPTY and
                // IS_NOT_EMPTY get a row with no value, and every other criteria gets a
                // single-value row.
                Criteria criteria = comparison.Comparison.ToCriteria().Type;

                if (criteria == Criteria.BETWEEN)
                {
                    var treeViewFieldWithValue2Model = new TreeViewFieldWithValue2Model
                    {
                        ParentId = parentId,
                        Id = Guid.NewGuid().ToString(),
                        SelectedField = tileField,
                        FieldValue = leftOperand,
                        FieldValue2 = rightOperand,
                        Criteria = comparison.Comparison.ToCriteria()
                    };

                    DatabaseObjectModel baseObject = new DatabaseObjectModel
                    {
                        Name = baseObjectName
                    };

                    // Display-field comparisons get the variable-tree variant, whose row model is
                    // built from the same two-value model. Other comparisons use that model
                    // directly.
                    CFilterComparisonWithDisplayField comparisonWithDisplayField = comparison as CFilterComparisonWithDisplayField;

                    var treeViewFieldWithValue2ViewModel = comparisonWithDisplayField == null ? (new TreeViewFieldWithValue2ViewModel
                    {
                        RowModel = treeViewFieldWithValue2Model,
                        AllVariables = allVariablesList,
                        LocalVariables = localVariablesList,
                        Connector = connector
                    }) : (new TreeViewFieldWithValue2ModelWithVarTreeViewViewModel
                    {
                        Connector = connector,
                        RowModel = new TreeViewFieldWithValue2ModelWithVarTreeView((TreeViewRowModel)treeViewFieldWithValue2Model),
                        AllVariables = allVariablesList,
                        SelectedDatabaseObject = baseObject,
                        LocalVariables = localVariablesList
                    });

                    allNetsins.Add(treeViewFieldWithValue2ViewModel);

                    continue;
                }

                // No operand is copied here, because these criteria compare the field against
                // nothing.
                if (criteria == Criteria.IS_EMPTY || criteria == Criteria.IS_NOT_EMPTY)
                {
                    allNetsins.Add(new TreeViewFieldWithoutValueViewModel()
                    {
                        Connector = connector,
                        SelectedDatabaseObject = new DatabaseObjectModel()
                        {
                            Name = baseObjectName
                        },
                        RowModel = new TreeViewFieldWithoutValueModel()
                        {
                            ParentId = parentId,
                            Id = Guid.NewGuid().ToString(),
                            SelectedField = tileField,
                            Criteria = comparison.Comparison.ToCriteria()
                        },
                        AllVariables = allVariablesList,
                        LocalVariables = localVariablesList
                    });

                    continue;
                }

                // The plain field row is built first because its RowModel is also the source for
                // the display-field variant below.
                var treeViewFieldViewModel = new TreeViewFieldViewModel()
                {
                    Connector = connector,
                    SelectedDatabaseObject = new DatabaseObjectModel
                    {
                        Name = baseObjectName
                    },
                    RowModel = new TreeViewFieldModel()
                    {
                        ParentId = parentId,
                        Id = Guid.NewGuid().ToString(),
                        SelectedField = tileField,
                        FieldValue = leftOperand,
                        Criteria = comparison.Comparison.ToCriteria()
                    },
                    AllVariables = allVariablesList,
                    LocalVariables = localVariablesList
                };

                var fieldComparisonWithDisplayField = comparison as CFilterComparisonWithDisplayField;

                // Comparisons without a display field end here with the plain single-value row.
                if (fieldComparisonWithDisplayField == null)
                {
                    allNetsins.Add(treeViewFieldViewModel);
                    continue;
                }

                cField displayField = null;
                cField shownField = fieldComparisonWithDisplayField.DisplayField;

                // The display field is looked up only when both the display field and the selected
                // object are set. Otherwise VariableDisplayField is left null.
                if (shownField != null && fieldComparisonWithDisplayField.SelectedObject != null)
                {
                    displayField = await connector.GetFieldInDatabaseObject(vm.SelectedDatabaseObject.Name, shownField.Name);
                }

                // SelectedObjectModel is created even when SelectedObject is null, in which case
                // its Name is null.
                var treeViewFieldWithVarTreeViewViewModel = new TreeViewFieldWithVarTreeViewViewModel
                {
                    Connector = connector,
                    SelectedDatabaseObject = new DatabaseObjectModel
                    {
                        Name = baseObjectName
                    },
                    RowModel = new TreeViewFieldModelWithVarTreeView((TreeViewRowModel)treeViewFieldViewModel.RowModel),
                    VariableDisplayField = displayField != null ? new TileFieldViewModel
                    {
                        Connector = connector,
                        TileFieldModel = new TileFieldModel(displayField, 0),
                        BaseDatabaseObjectModel = new DatabaseObjectModel
                        {
                            Name = fieldComparisonWithDisplayField.SelectedObject
                        }
                    } : null,
                    SelectedObjectModel = new DatabaseObjectModel
                    {
                        Name = fieldComparisonWithDisplayField.SelectedObject
                    },
                    AllVariables = allVariablesList,
                    LocalVariables = localVariablesList
                };

                allNetsins.Add(treeViewFieldWithVarTreeViewViewModel);
            }

            // Groups, subfilters and field rows are mixed in one list, and the caller appends it
            // after the root group.
            return allNetsins;
        }
    }
}
