/*
 * Builds a cFilter tree from a flat list of filter-editor tree view rows that are linked by
 * ParentId. The constructor first gives each named, variable-backed field row a tile field name.
 * Then, if the first row is a group, it walks that group recursively through SetGroup, which reads
 * the row list stored in mTreeViewRows. Each group becomes a cFilter whose comparisons come from
 * its direct children, and nested groups become nested filters. The result is read through Filter
 * or the implicit conversion to cFilter.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Velrinex.Client.Common.Dashboard.Editor.ViewModels.TreeView;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Wrappers;
using Velrinex.Client.Controls.Dashboard.Extensions;

namespace Velrinex.Client.Controls.Dashboard.Converters {
    /// <summary>
    /// All the work happens in the constructor; an instance only carries the finished filter.
    /// </summary>
    public class TreeViewGroupToCFilterConverter {
        /// <summary>
        /// Set only when the root row is a group; SetGroup searches it for the children of each
        /// group.
        /// </summary>
        private readonly IEnumerable<TreeViewRowViewModel>	        mTreeViewRows;
        /// <summary>
        /// Stays null when the row list is empty, is not an IList, or does not start with a group.
        /// </summary>
        private readonly cFilter					                mFilter;
        public cFilter                                              Filter => mFilter;

        public TreeViewGroupToCFilterConverter(IEnumerable<TreeViewRowViewModel> treeViewRows) { mFilter = null;
            // A sequence that is not an IList is replaced by an empty list, so neither loop runs
            // and the constructor returns with Filter null.
            var lTreeViewRows = treeViewRows as IList<TreeViewRowViewModel> ?? new List<TreeViewRowViewModel>();

            int lPos = 0;
            // lPos counts only rows that receive a name, so rows named A, (none), B get positions
            // 0 and 1.
            foreach (TreeViewFieldWithVarTreeViewViewModel item in lTreeViewRows.OfType<TreeViewFieldWithVarTreeViewViewModel>().ToList()) {
                var lVariable = item.FieldValue as DashboardVariableViewModel;
                string lName = null;
                // The field's DBLabel wins over the variable's default display field name; with
                // neither, the row is left untouched and does not advance lPos.
                if (item.OriginalField?.DBLabel != null) {
                    lName = item.OriginalField?.DBLabel;
                } else if (lVariable?.VariableModel?.DefaultDisplayField != null) {
                    lName = lVariable.VariableModel.DefaultDisplayField.Name;
                }

                // A name equal to BrickSize is skipped and takes no position.
                if (lName != null && lName != "BrickSize") {
                    // IndexOf looks the item up again in the same list, so this yields the row
                    // that is being iterated.
                    var lTfmTreeViewModel = lTreeViewRows[lTreeViewRows.IndexOf(item)] as TreeViewFieldWithVarTreeViewViewModel;
                    if (lTfmTreeViewModel != null) {
                        if (lTfmTreeViewModel.OriginalField.TileField == null) {
                            // The full name is built as SelectedField.FieldName + "BrickSize" + name.
                            // For example, "T" and "X" give "TBrickSizeX". An existing tile field
                            // only gets its FullName replaced and keeps its position.
                            lTfmTreeViewModel.OriginalField.TileField = new TileFieldModel(new cField(item.SelectedField.FieldName + "BrickSize" + lName), lPos);
                        } else {
                            lTfmTreeViewModel.OriginalField.FullName = item.SelectedField.FieldName + "BrickSize" + lName;
                        }
                    }
                    ++lPos;
                }
            }

            // The second row type numbers its tile fields in its own sequence from zero,
            // independent of the first loop.
            lPos = 0;
            foreach (TreeViewFieldWithValue2ModelWithVarTreeViewViewModel item in lTreeViewRows.OfType<TreeViewFieldWithValue2ModelWithVarTreeViewViewModel>().ToList()) {
                var lVariable = item.FieldValue as DashboardVariableViewModel;
                string lName = null;
                if (item.OriginalField?.DBLabel != null) {
                    lName = item.OriginalField?.DBLabel;
                } else if (lVariable?.VariableModel?.DefaultDisplayField != null) {
                    lName = lVariable.VariableModel.DefaultDisplayField.Name;
                }

                if (lName != null && lName != "BrickSize") {
                    TreeViewFieldWithValue2ModelWithVarTreeViewViewModel lTfmTreeViewModel = lTreeViewRows[lTreeViewRows.IndexOf(item)] as TreeViewFieldWithValue2ModelWithVarTreeViewViewModel;
                    if (lTfmTreeViewModel != null) {
                        // Same naming rule as the first loop: rows without a tile field get a new
                        // one, otherwise only FullName changes.
                        if (lTfmTreeViewModel.OriginalField.TileField == null) {
                            lTfmTreeViewModel.OriginalField.TileField = new TileFieldModel(new cField(item.SelectedField.FieldName + "BrickSize" + lName), lPos);
                        } else {
                            lTfmTreeViewModel.OriginalField.FullName = item.SelectedField.FieldName + "BrickSize" + lName;
                        }
                    }
                    ++lPos;
                }
            }

            // Only the first row is taken as root; other groups are included only if their
            // ParentId chain leads to this row's Id.
            var lFirstGroup = lTreeViewRows.FirstOrDefault() as TreeViewGroupViewModel;
            if (lFirstGroup == null) { return; }

            mTreeViewRows = lTreeViewRows;
            // mTreeViewRows must be set before SetGroup runs, because SetGroup filters it by
            // ParentId.
            mFilter       = this.SetGroup(lFirstGroup);
        }

        /// <summary>
        /// Returns Filter, which is null when no root group was found.
        /// </summary>
        public static implicit operator cFilter(TreeViewGroupToCFilterConverter c) {
            return c.Filter;
        }

        /// <summary>
        /// Recurses once per nested group; children are visited in list order, so the comparison
        /// order follows the row order.
        /// </summary>
        private cFilter SetGroup(TreeViewGroupViewModel group) {
            cFilter filter         = new cFilter();
            var     filterGroupVals = mTreeViewRows.Where(tvr => tvr.ParentId == group.Id);

            foreach (var item in filterGroupVals) {                    
                // Each branch ends in continue, so a row yields at most one comparison and the
                // first matching type check decides its shape; rows of no listed type add nothing.
                if (item is TreeViewGroupViewModel) {
                    // The nested filter is joined with the conjunction of this enclosing group, as
                    // are all comparisons built below.
                    filter.Comparisons.Add(new cFilterComparison( group.SelectedConjunction.ToEFieldConjunction(), SetGroup(item as TreeViewGroupViewModel)));
                    continue;
                }

                var subfilterModel = item as TreeViewSubfilterViewModel;
                if (subfilterModel != null) { 
                    // A subfilter is dropped without notice when it has no selected database object
                    // or no dashboard variable view model.
                    if (subfilterModel.SelectedDatabaseObject == null) { continue; }
                    var varFt = subfilterModel.Variable;
                    if (varFt == null) { continue; }
                    // The comparison keeps the variable view model itself together with the
                    // database object's name.
                    filter.Comparisons.Add(new CSubfilterComparison(varFt, subfilterModel.SelectedDatabaseObject.Name) { Conjunction = group.SelectedConjunction.ToEFieldConjunction() });
                    continue;
                }

                var lTfvtvFt = item as TreeViewFieldWithValue2ModelWithVarTreeViewViewModel;
                if (lTfvtvFt != null) { 
                    var           varFt    = lTfvtvFt.FieldValue as DashboardVariableViewModel;
                    // Variable view models are replaced by their VariableModel; any other value,
                    // including null, is passed as is. Both values of the two-value comparison
                    // follow this rule.
                    object        cmpVal   = varFt != null ? varFt.VariableModel : lTfvtvFt.FieldValue;
					DashboardVariableViewModel varFt2 = lTfvtvFt.FieldValue2 as DashboardVariableViewModel;
                    object        cmpVal2  = varFt2 != null ? varFt2.VariableModel : lTfvtvFt.FieldValue2;
                    
                    // A null Criteria gives default(eFieldComparison); the display field is built
                    // from OriginalField's DBLabel and FieldType, with OriginalField read
                    // directly.
                    filter.Comparisons.Add(new CFilterComparisonWithDisplayField(lTfvtvFt.SelectedField?.FieldName, lTfvtvFt.Criteria?.Type.ToEFieldComparison() ?? default(eFieldComparison), cmpVal, new cField(lTfvtvFt.OriginalField.DBLabel, lTfvtvFt.OriginalField.FieldType), lTfvtvFt.SelectedObjectModel?.Name, cmpVal2) { Conjunction = group.SelectedConjunction.ToEFieldConjunction() });
                    continue;
                }

                var lTfvtvFm = item as TreeViewFieldWithValue2ViewModel;
                if (lTfvtvFm != null) { 
                    DashboardVariableViewModel varFt1 = lTfvtvFm.FieldValue as DashboardVariableViewModel;
                    object     cmpVal   = varFt1 != null ? varFt1.VariableModel : lTfvtvFm.FieldValue;
					DashboardVariableViewModel varFt2 = lTfvtvFm.FieldValue2 as DashboardVariableViewModel;
                    object     cmpVal2  = varFt2 != null ? varFt2.VariableModel : lTfvtvFm.FieldValue2;
                    // Same two-value comparison as the previous branch, but without a display
                    // field or object name.
                    filter.Comparisons.Add(new cFilterComparison(lTfvtvFm.SelectedField?.FieldName, lTfvtvFm.Criteria?.Type.ToEFieldComparison() ?? default(eFieldComparison), cmpVal, cmpVal2) { Conjunction = group.SelectedConjunction.ToEFieldConjunction() });
                    continue;
                }

                var varFieldModel = item as TreeViewFieldWithVarTreeViewViewModel;
                if (varFieldModel != null) { 
                    DashboardVariableViewModel varFt   = varFieldModel.FieldValue as DashboardVariableViewModel;
                    object     cmpVal  = varFt != null ? varFt.VariableModel : varFieldModel.FieldValue;
                    // The display field is null when there is no OriginalField or no DBLabel.
                    cField     dbField = varFieldModel.OriginalField?.DBLabel != null ? new cField(varFieldModel.OriginalField.DBLabel, varFieldModel.OriginalField.FieldType) : null;
                    filter.Comparisons.Add(new CFilterComparisonWithDisplayField(group.SelectedConjunction.ToEFieldConjunction(), varFieldModel.SelectedField?.FieldName, varFieldModel.Criteria?.Type.ToEFieldComparison() ?? default(eFieldComparison), cmpVal, dbField, varFieldModel.SelectedObjectModel?.Name));
                    continue;
                }

                var fieldModel = item as TreeViewFieldViewModel;
                if (fieldModel != null) { 
                    var varFt = fieldModel.FieldValue as DashboardVariableViewModel;
                    object cmpVal = varFt != null ? varFt.VariableModel : fieldModel.FieldValue;
                    // A single-value comparison made of the group conjunction, field name,
                    // operator and value.
                    filter.Comparisons.Add(new cFilterComparison(group.SelectedConjunction.ToEFieldConjunction(), fieldModel.SelectedField?.FieldName, fieldModel.Criteria?.Type.ToEFieldComparison() ?? default(eFieldComparison), cmpVal));
                    continue;
                }

                var tfvtvFiltertypeModel = item as TreeViewFieldWithoutValueViewModel;
                if (tfvtvFiltertypeModel != null) { 
                    // Operators that need no value get an explicit null compare value; the cast
                    // picks the object overload.
                    filter.Comparisons.Add(new cFilterComparison(group.SelectedConjunction.ToEFieldConjunction(), tfvtvFiltertypeModel.SelectedField?.FieldName, tfvtvFiltertypeModel.Criteria?.Type.ToEFieldComparison() ?? default(eFieldComparison), (object)null));
                }
            }
            // A group with no children returns an empty filter, not null.
            return filter;
        }
    }
}
