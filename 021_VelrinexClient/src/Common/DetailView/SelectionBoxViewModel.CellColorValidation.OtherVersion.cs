/*
 * Reacts to changes on a control field, maps a looked-up state to a yes/no answer, and checks
 * configured list columns against the fields they name. Property-change events from a control
 * field are compared against two lookup keys, and a value from the field is passed back to this
 * view model. EvaluateStateAsync picks its result by matching a state value against three keys in
 * order. ValidateCellColorDescriptorsAsync loads settings and fields asynchronously, and returns
 * true when the state matches one of four keys or when enough columns fail the field check.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.DatabaseObjectPresenter;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.Parsing.Collections;
using Velrinex.Client.Common.Parsing.ConcreteParsers.ListDesigns.Column;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.DetailView {

    public partial class SelectionBoxViewModel : SelectionBoxViewModelBase, ISelectionBoxViewModelPlatformSpecificPatch {

        /// <summary>
        /// Each event checks the first key, then the second; a match on the first returns early, so
        /// at most one value is forwarded per event.
        /// </summary>
        private void WireControlFieldNotifications(VelrinexControlFieldViewModel controlField) {
            controlField.PropertyChanged += (sender, e) => {
                if(QueryCursor.Invoke(InstanceHolder412.Invoke(e, InstanceHolder412.Instance03), SingletonHolder635.Invoke(9280, SingletonHolder635.SharedInstance1), QueryCursor.Default)) {
                    SingletonHolder472.Invoke(this, ConfigLoader.Invoke(controlField, ConfigLoader.Slot11), SingletonHolder472.Instance2);
                    return;
                }

                if(QueryCursor.Invoke(InstanceHolder412.Invoke(e, InstanceHolder412.Instance03), SingletonHolder635.Invoke(9304, SingletonHolder635.SharedInstance1), QueryCursor.Default)) {
                    SingletonHolder472.Invoke(this, ConfigLoader.Invoke(controlField, ConfigLoader.Slot12), SingletonHolder472.Instance3);
                }
            };
        }

        /// <summary>
        /// The first matching key decides the result: false, true, or the awaited result of a
        /// further call. Any other state is logged and gives false, and exceptions are logged and
        /// also give false, so callers never see an exception from here.
        /// </summary>
        private async Task<bool> EvaluateStateAsync() {
            try {
                var state = SingletonHolder95.Invoke(StaticSelfHolder64.Invoke(this, StaticSelfHolder64.Instance03), SingletonHolder95.Instance20);
                if(QueryCursor.Invoke(state, SingletonHolder635.Invoke(170298, SingletonHolder635.SharedInstance1), QueryCursor.Default)) {
                    return false;
                }

                if(QueryCursor.Invoke(state, SingletonHolder635.Invoke(170374, SingletonHolder635.SharedInstance1), QueryCursor.Default)) {
                    return true;
                }

                if(QueryCursor.Invoke(state, SingletonHolder635.Invoke(170450, SingletonHolder635.SharedInstance1), QueryCursor.Default)) {
                    return await InstanceHolder032.Invoke(this, InstanceHolder032.Instance);
                }

                LogWriter.Invoke(this, SingletonHolder635.Invoke(170526, SingletonHolder635.SharedInstance1), null, SingletonHolder635.Invoke(170648, SingletonHolder635.SharedInstance1), LogWriter.Instance);
                return false;
            }
            catch(Exception ex) {
                ErrorLogger.Invoke(this, ex, SingletonHolder635.Invoke(170648, SingletonHolder635.SharedInstance1), ErrorLogger.ErrorCategory);
                return false;
            }
        }

        /// <inheritdoc/>
        public async Task<bool> ValidateCellColorDescriptorsAsync() {
            // A state matching any of the four keys returns true before settings or fields are
            // loaded.
            var state = FieldValueAccessor.Invoke(StaticSelfHolder64.Invoke(this, StaticSelfHolder64.Instance03), FieldValueAccessor.Instance);
            if(QueryCursor.Invoke(state, SingletonHolder635.Invoke(80064, SingletonHolder635.SharedInstance1), QueryCursor.Default)
                || QueryCursor.Invoke(state, SingletonHolder635.Invoke(81228, SingletonHolder635.SharedInstance1), QueryCursor.Default)
                || QueryCursor.Invoke(state, SingletonHolder635.Invoke(81258, SingletonHolder635.SharedInstance1), QueryCursor.Default)
                || QueryCursor.Invoke(state, SingletonHolder635.Invoke(97620, SingletonHolder635.SharedInstance1), QueryCursor.Default)) {
                return true;
            }

            SettingObjectModel settings = await StateHolder38.Invoke(this, StateHolder38.Holder38Slot01);

            JsonElementList<ColumnJson> cols = InstanceHolder622.Invoke(Holder078.Invoke(ListAdapter.Invoke(settings, ListAdapter.Instance), Holder078.Slot01), InstanceHolder622.Instance);
            // With a null list or at most four columns the result is false: mismatches can reach
            // at most four, which never passes the final test.
            if((cols?.Count ?? 0) <= 4) {
                return false;
            }

            cFields fields = await InstanceHolder033.Invoke(StaticSelfHolder64.Invoke(this, StaticSelfHolder64.Instance03), true, InstanceHolder033.First);

            // Mismatches count columns whose named field is absent or whose field type is not
            // Double.
            int mismatches = 0;
            foreach(var set in cols) {
                // The loop stops once the count passes four, because more mismatches cannot change
                // the result.
                if(mismatches > 4) {
                    break;
                }

                // The null default makes a column name with no matching field count as a mismatch.
                var cell = CollectionHelpers.TryFetchValue(fields, ColumnNameAccessor.Invoke(set, ColumnNameAccessor.Instance01), null);
                if(cell == null) {
                    mismatches++;
                    continue;
                }

                if(StateHolder94.Invoke(cell, StateHolder94.Holder94Slot02) == eFieldType.Double) {
                    continue;
                }

                mismatches++;
            }

            // True when at least five columns fail. For example, with six columns where five fail,
            // the count reaches 5 and the result is true; with four failures it is false.
            return mismatches > 4;
        }
    }
}
