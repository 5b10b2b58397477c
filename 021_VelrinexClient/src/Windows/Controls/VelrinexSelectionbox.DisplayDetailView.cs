/*
 * Opens or refreshes the record choice behind the selection box. In detail view mode, an open
 * detail view first raises a plugin event that can cancel the step, then the desktop shows a
 * detail view of the looked-up table, given the filter text. Otherwise, while a search or
 * selection change is pending, it closes the popup and reloads records. Both paths run in a busy
 * state and end by clearing the dropdown, filter and selection-changed flags.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Popups;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using DevExpress.Xpf.Docking;



namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        /// <summary>
        /// The showAllRecords argument only feeds isFocusWithin on the reload path, and setFocus
        /// only reaches the desktop call.
        /// </summary>
        private async Task DisplayDetailViewAsync(bool checkEquality, bool setFocus, bool showAllRecords)
        {
            // The finally block ends the busy state even when the plugin event or the reload
            // throws.
            this.SetBusyState(true);
            try
            {
            if (this.IsDetailViewSelection)
            {
                bool isCancelled = false;
                string tableName = this.GetDatabaseObjectName();
                VelrinexDesktop parentDesktop;
                if (this.detailView == null)
                {
                    // If Desktop is not a VelrinexDesktop, the cast gives null and no detail view
                    // is shown.
                    parentDesktop = this.Desktop as VelrinexDesktop;
                }
                else
                {
                    parentDesktop = this.detailView.Desktop;

                    // The value passed is the record field named by the part of
                    // Field.Name before the first '.'; a name without '.' makes
                    // IndexOf return -1 and Substring throw.
                    VelrinexDetailViewEx.EventBeforeSelectRecord cancelled = new(this.detailView, this.detailView.ConnectorDataTable, this.detailView.ConnectorDataTable.Fields[this.Field.Name.Substring(0, this.Field.Name.IndexOf('.'))], this.FiltertextBox.Text);
                    await this.Connector.DoPluginEvent(this, cancelled, NameLookup.GetString(197522));
                    // A plugin that sets Handled stops the detail view from opening.
                    isCancelled = cancelled.Handled;
                }

                if (!isCancelled)
                {
                    string selection;
                    if (checkEquality && !string.IsNullOrEmpty(this.SelectedText))
                    {
                        // Unchanged text passes an empty selection: with text "Smith" and
                        // PendingFilterText "Smith" the result is "", while text "Smit" passes
                        // "Smit"; a null pending text counts as "".
                        selection = string.Equals(this.FiltertextBox.Text, this.PendingFilterText ?? string.Empty) ? string.Empty : this.FiltertextBox.Text;
                    }
                    else
                    {
                        selection = this.FiltertextBox.Text;
                    }

                    if (parentDesktop != null)
                    {
                        await parentDesktop.DisplayDetailViewAsync(this, tableName, null, selection, this.TableRole, setFocus);
                    }
                }
            }
            else if (!this.isSettingValue && (this.isSearching || this.isSelectionChanged))
            {
                this.isFocusWithin = showAllRecords;
                this.ClosePopup();
                await this.LoadRecords();
                // Moving the caret to the end drops the selected text, so further typing appends
                // instead of replacing it.
                if (this.FiltertextBox.SelectionLength > 0)
                {
                    this.FiltertextBox.SelectionStart = this.FiltertextBox.Text.Length;
                }
            }

            }
            finally
            {
            this.isDropdownOpen = false;
            this.isFilterActive = false;
            this.isSelectionChanged = false;
            this.SetBusyState(false);
            }
        }
        private async Task ShowAllRecordsAsync()
        {
            // Setting isSelectionChanged meets the reload condition unless a value is being set.
            this.isDropdownOpen = true;
            this.isFilterActive = true;
            this.isSelectionChanged = true;
            await this.DisplayDetailViewAsync(false, false, true);
        }
    }
}
