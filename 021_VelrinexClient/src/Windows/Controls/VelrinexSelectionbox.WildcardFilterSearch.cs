/*
 * Selects a record by its guid in this selection box, then updates the shown text, the linked
 * reference control and the clear button. When a detail view exists, it selects the record there
 * on the first field found: the parent of the parent of Field, else Field's parent, else Field
 * itself. Without a detail view, it queries the server for the display value of the matching row.
 * Whether a record loaded decides the text: on success DisplayedText fills the filter box,
 * otherwise the last pending text is restored. isEnabledState is true while the method runs and
 * false at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox : UserControl
    {
        /// <summary>
        /// Name of the field that the server query compares, for equality, with the requested guid.
        /// </summary>
        private const string RecordGuidFilterFieldName = "FILTER_FIELD_PLACEHOLDER";
        /// <summary>
        /// SourceType value for which the clear button may be shown.
        /// </summary>
        private const string ClearableSourceType = "SOURCE_TYPE_PLACEHOLDER";

        public async Task WildcardFilterSearchWithParameters(string recordGuid = null, bool focusNextControl = false)
        {
            this.LogInfo("Selecting record " + recordGuid + " in " + (Field?.Caption ?? Name));

            isEnabledState = true;
            ValueGuid = recordGuid;

            OldSelectedItems = new List<string>();
            // In multiple-selection mode the current SelectedGuid is remembered before the new
            // selection replaces it.
            if (EnableMultiSelectInFilters && SelectedGuid != null)
            {
                OldSelectedItems.Add(SelectedGuid);
            }

            cFields fields = null;
            if (detailView != null)
            {
                fields = detailView.ConnectorDataTable.Fields;
            }
            else if (ConnectorDataTable != null)
            {
                fields = ConnectorDataTable.Fields;
            }

            // fields stays null when there is neither a detail view nor a connector table.
            cField field = Field.GetParentField(fields);
            bool recordLoaded = false;
            if (field != null)
            {
                // When a grandparent field exists but there is no detail view, nothing is selected
                // and recordLoaded stays false.
                cField referenceField = field.GetParentField(fields);
                if (referenceField != null)
                {
                    if (detailView != null)
                    {
                        recordLoaded = await detailView.SelectRecordAsync(referenceField, recordGuid, true);
                    }
                }
                else if (detailView != null)
                {
                    recordLoaded = await detailView.SelectRecordAsync(field, recordGuid, true);
                }
            }
            else if (detailView != null)
            {
                recordLoaded = await detailView.SelectRecordAsync(Field, recordGuid, true);
            }
            else if (ConnectorDataTable != null)
            {
                // Only the last dotted segment of DisplayFieldName is queried, so "Customer.Name"
                // gives "Name".
                string fieldName = DisplayFieldName.Split('.', StringSplitOptions.None).Last();
                cFieldNames fieldNames = new cFieldNames();
                fieldNames.Add(fieldName);
                // The table asks for just that one field of the same object as the existing
                // connector table.
                ServerConnectorDataTable dataTable = new ServerConnectorDataTable(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, fieldNames);

                cFilter filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(RecordGuidFilterFieldName, eFieldComparison.Equal, recordGuid));
                await dataTable.Open(filter, null);

                if (dataTable.RowCount > 0)
                {
                    // With no matching row DisplayedText keeps its previous value, yet the record still
                    // counts as loaded below.
                    DisplayedText = dataTable.Fields[fieldName].ValueString;
                }

                DashboardVariableWithValueSelectedItemModel selectedItem = new DashboardVariableWithValueSelectedItemModel();
                selectedItem.Guid = recordGuid;
                selectedItem.Name = DisplayedText;
                SelectedItem = selectedItem;
                SelectedItems = new List<DashboardVariableWithValueSelectedItemModel>();
                // The list stays empty unless multiple selection is on and SelectedGuid is set.
                if (EnableMultiSelectInFilters && SelectedGuid != null)
                {
                    SelectedItems.Add(SelectedItem);
                }
                recordLoaded = true;
            }

            IsSelectionSet = true;
            // Passing null asks whether the reference may change at all; the guid comes from
            // SelectedItem, not from recordGuid.
            if (ReferenceControl != null && ReferenceControl.CanChangeReference(null))
            {
                // SelectedItem is set only in the server-query branch; the other branches use
                // whatever value it already holds.
                ReferenceControl.SetReference(SelectedItem.Guid);
            }

            selectionChangedHandler?.Invoke(this, EventArgs.Empty);
            // isLoaded is false only while the filter box and DisplayedText are written, then set
            // back to true.
            isLoaded = false;

            if (recordLoaded)
            {
                FiltertextBox.Text = DisplayedText ?? string.Empty;
                PendingFilterText = DisplayedText;
            }
            else
            {
                // A failed load throws away the displayed text and falls back to
                // PendingFilterText, which a successful load last set.
                DisplayedText = PendingFilterText;
                FiltertextBox.Text = PendingFilterText;
            }

            isLoaded = true;
            // Focus moves on only when the caller asks for it and the box does not keep focus.
            if (!KeepsFocus && focusNextControl)
            {
                FocusNext(true);
            }

            filterChanged = false;
            SelectedText = null;

            // The button shows only when the box is editable, has the clearable source type, and
            // either has a selected guid or empty text.
            IsButtonClearVisible = !IsReadOnly
                && SourceType == ClearableSourceType
                && (SelectedGuid != null || FiltertextBox.Text == string.Empty);

            isEnabledState = false;
        }
    }
}
