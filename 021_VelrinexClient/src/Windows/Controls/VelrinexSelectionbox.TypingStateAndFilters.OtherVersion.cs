/*
 * Handles user interaction with the selection box. A mouse-down raises a cancellable before-select
 * event when the box sits in a detail view, then asks the desktop to open the selection with the
 * current filter text. Ctrl shortcuts open the drop-down and focus the filter box. Other methods
 * reset or commit typing state, show or hide the filter button, prepare a static-values filter,
 * reset grid settings and forward grid double-clicks. Most of them share and reset the fields
 * filterChanged, SelectedText, PendingFilterText and FiltertextBox.
 */
using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using Velrinex.Client.Common.Logging.Utils;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        private async Task VelrinexMappedCheckbox_PreviewMouseDown(InputEventArgs e)
        {
            try
            {
                // The filter-changed flag is cleared before any event is raised, so every click
                // starts from an unchanged filter.
                this.filterChanged = false;
                UpdateState(true);

                VelrinexDesktop mounixoDesktop;
                if (detailView != null)
                {
                    string fieldName = FieldNameBox.Text;
                    // Only the part before the first dot names the record field: "Customer.Name"
                    // becomes "Customer", while text with no dot or a leading dot is used whole.
                    int dotIndex = fieldName.IndexOf('.');
                    if (dotIndex > 0)
                    {
                        fieldName = fieldName.Substring(0, dotIndex);
                    }

                    var beforeSelect = new VelrinexDetailViewEx.EventBeforeSelectRecord(detailView, detailView.Record, detailView.Record.Fields[fieldName], string.Empty);
                    // The event is raised only when the input was not already handled, and its
                    // Cancel result is copied into Handled.
                    if (!e.Handled)
                    {
                        await this.Host.EventManager.RaiseBeforeSelectRecordAsync(this, beforeSelect, "[unreadable]");
                        e.Handled = beforeSelect.Cancel;
                    }

                    mounixoDesktop = detailView.Desktop;
                }
                else
                {
                    mounixoDesktop = Window.GetWindow(this) as VelrinexDesktop;
                }

                // Stops here when the input was handled beforehand or the before-select event
                // cancelled it.
                if (e.Handled)
                {
                    return;
                }

                string name;
                // The filter text is passed when nothing is displayed or the filter box differs
                // from the pending text, with null pending text treated as empty. With displayed
                // "Acme", filter "Acme" and pending "Acme", an empty name is passed instead.
                if (string.IsNullOrEmpty(DisplayedText) || FiltertextBox.Text != (PendingFilterText ?? string.Empty))
                {
                    name = FiltertextBox.Text;
                }
                else
                {
                    name = string.Empty;
                }

                if (mounixoDesktop != null)
                {
                    await mounixoDesktop.OnSelectionBoxItemClickAsync(this, TableName, null, name, AllowEdit);
                }
            }
            catch (Exception exx)
            {
                // Exceptions are logged and not rethrown, so the returned task always completes
                // normally.
                this.Log(exx, null, true, LogLevel.Error, "[unreadable]");
            }
        }

        private async Task HandleFilteringExtended(InputEventArgs e)
        {
            // Awaited before the key check, so it runs for every input event, mouse events
            // included.
            await SetExtended();
            var keyList = new List<Key>() { Key.PageUp, Key.PageDown, Key.OemCloseBrackets, Key.U, Key.S, Key.B };
            if (e is KeyEventArgs k)
            {
                // Modifiers must be exactly Control; Ctrl+Shift+U does not match.
                if (keyList.Contains(k.Key) && k.KeyboardDevice.Modifiers == ModifierKeys.Control) // Search
                {
                    if (this.Data != null)
                    {
                        // Selects the whole filter text both before and after focus moves to the
                        // box.
                        void action()
                        {
                            this.IsDropDownOpen = true;
                            FiltertextBox.SelectAll();
                            FiltertextBox.Focusable = true;
                            FiltertextBox.Focus();
                            FiltertextBox.SelectAll();
                        }
                        // Nothing is queued once the dispatcher has begun shutting down.
                        if (!Dispatcher.HasShutdownStarted)
                        {
                            await this.Dispatcher.BeginInvoke(new Action(action));
                        }
                    }
                }

            }
        }

        private void RefreshDetailView(bool force = false)
        {
            detailView?.Refresh(force);
        }

        /// <summary>
        /// Drops the typed selection, unlike Validate, which commits the filter text; both then
        /// await the same detail-view call.
        /// </summary>
        public async Task ClearTypingState()
		{
            SelectedText = null;
			await VelrinexDetailViewEx.OnAsyncSel();
        }

		private void UpdateFilterButtonVisibility(bool visible)
		{
            if (FilterButton == null)
                return;

            // A read-only box hides both buttons whatever visible says.
            if (!visible || IsReadOnly)
			{
                FilterButtonNew.Visibility = Visibility.Collapsed;
                FilterButton.Visibility = Visibility.Collapsed;
                return;
			}

            FilterButtonNew.Visibility = Visibility.Visible;
			// The new filter button is moved to a left offset of 11 only while the owner has
			// focus.
			if (VelrinexDetailViewEx.IsThisOwnerFocused(this))
			{
                Canvas.SetLeft(FilterButtonNew, 11d);
				PathButton.Data = Geometry.Parse("");
			}
			else
			{
				PathButton.Data = Geometry.Parse("");
            }
        }

        private void PrepareStaticValuesFilter()
        {
            // The table name is expected to be a field name followed by the static-values table
            // name; for "Status" plus that suffix, the substring before the first ordinal match
            // gives "Status".
            string tableName = ConnectorDataTable.TableName;
            if (!tableName.Contains(DataLayer.mdStaticSQLValuesSelection.SqlTableName))
            {
                return;
            }
            string fieldName = tableName.Substring(0, tableName.IndexOf(DataLayer.mdStaticSQLValuesSelection.SqlTableName, StringComparison.Ordinal));

            cField field;
            if (ConnectorDataTable != null)
            {
                field = ((SafeDictionary<string, cField>)ConnectorDataTable.Metadata.Columns)[fieldName];
            }
            else
            {
                if (Metadata.Columns == null)
                {
                    return;
                }
                field = ((SafeDictionary<string, cField>)Metadata.Columns)[fieldName];
            }

            string fieldCaption = field.Caption;
            // The same caption feeds both the combo content and the grid's filter criteria.
            this.PrepareComboBoxContent(fieldCaption);
            var ctrl = ContentGrid;
            if (ctrl != null)
            {
                ctrl.SetFilterCriteria(fieldCaption);
            }
        }

        private async Task ClearGridSettings(string currentSetting)
        {
            if (this.ContentGrid != null)
            {
                // The setting identifier is assigned before the entity model is fetched; the
                // header takes Item2 of the result, and the grid settings are cleared last.
                this.ContentGrid.SettingIdentifier = currentSetting;
                cFieldNames SetColumnheader = new cFieldNames();
                SetColumnheader = (await this.ContentGrid.GetEntityModel(this.ContentGrid.ModuleName, this.ContentGrid.TableView.SettingName, SetColumnheader)).Item2;
                this.HeaderView.SetColumnHeader(SetColumnheader);
                this.ContentGrid.ClearSettings();
            }
        }

        private async Task ClearTyping()
        {
            // Reruns the wildcard search only when the user emptied the filter box after a
            // selection and changed the filter. It must run before the resets below, which clear
            // the values it reads.
            if (string.IsNullOrEmpty(this.FiltertextBox.Text) && !string.IsNullOrEmpty(this.SelectedText) && this.filterChanged)
            {
                await this.WildcardFilterSearchWithParameters(null, true);
            }
            this.SetTypingMode(true);
            this.isDropdownOpen = false;
            this.isFilterActive = false;
            this.isSelectionChanged = false;
            this.IsDropDownOpen = false;
            this.SelectedText = null;
            this.filterChanged = false;
            this.PendingFilterText = null;
            // Searching stays on only while the filter box still holds keyboard focus.
            this.isSearching = this.FiltertextBox.IsKeyboardFocused;
        }

        /// <summary>
        /// As an async void handler, it catches all exceptions so none escape to the dispatcher.
        /// </summary>
        private async void GridView_EventRecordDoubleClick(object sender, GridClickEventArgs e)
        {
            try
            {
                var detailView = GetAncestorOfType<VelrinexDetailViewEx>(this);
                VelrinexDesktop? desk = detailView?.ParentDesktop;
                await desk.ShowProcessingWindow(async () =>
                {
                    var view = GetAncestorOfType<VelrinexDetailViewEx>(this);
                    // The double-click is forwarded only when the parent desktop is a DxDesktop.
                    if (view?.ParentDesktop is DxDesktop dxdesk)
                        await dxdesk.InterceptFilteredRecordsGrid_EventRecordDoubleClick(this, e, view.ViewName, Name).ConfigureAwait(false);
                }, true);
            }
            catch (Exception ex)
            {
                this.LogException(ex, null, true, global::Common.Logging.LogLevel.Error, nameof(GridView_EventRecordDoubleClick));
            }
        }

        public async Task Validate()
        {
			// Commits whatever is typed in the filter box as the selected text.
			SelectedText = FiltertextBox.Text;
			await VelrinexDetailViewEx.OnAsyncSel();
		}
    }
}
