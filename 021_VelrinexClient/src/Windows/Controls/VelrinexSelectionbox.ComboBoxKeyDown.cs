using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using System.Windows;
using System.Windows.Input;
using Velrinex.Client.Common.Parsing;
using System;
using System.Linq;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        /// <summary>
        /// Because this handler is async void, exceptions cannot reach the caller, so the whole
        /// body is wrapped in a try/catch that logs them.
        /// </summary>
        private async void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Logs entry into the handler with the control's Name appended.
            this.Log(NameLookup.GetString(197378) + this.Name, null, NameLookup.GetString(197444));

            try
            {
                _ = this.DisplayedText;

                // Only unmodified keys reach this group, and Delete and navigation keys return
                // straight from it, so none of the later groups run for them.
                if (Keyboard.Modifiers == ModifierKeys.None)
                {
                    if (e.Key == Key.F3 && !this.IsReadOnly)
                    {
                        // While already filtering, F3 is passed to HandleFilterKeyAsync.
                        // Otherwise, unless filtering is suppressed, it clears filterChanged and
                        // marks the filter active before opening the detail view.
                        if (this.IsFiltering)
                        {
                            await this.HandleFilterKeyAsync(e);
                        }
                        else if (!this.IsFilterSuppressed)
                        {
                            this.filterChanged = false;
                            this.isFilterActive = true;
                            await this.DisplayDetailViewAsync(false, false, true);
                        }

                        e.Handled = true;
                    }
                    else if (e.Key == Key.Delete && !this.IsReadOnly)
                    {
                        // Delete copies the current filter text into SelectedText and clears the
                        // box. It marks the filter as changed so that a later Enter or Tab in the
                        // filtering branch at the end acts on it.
                        this.filterChanged = true;
                        this.SelectedText = this.FiltertextBox.Text;
                        this.FiltertextBox.Text = string.Empty;
                        e.Handled = true;
                        return;
                    }
                    else if (IsNavigationKey(e.Key) && !this.IsReadOnly)
                    {
                        // Navigation keys take the typed text as the selection, close the
                        // drop-down and raise openedHandler if one is set. e.Handled stays false,
                        // so the key keeps its normal routing.
                        this.filterChanged = true;
                        this.SelectedText = this.FiltertextBox.Text;
                        this.IsDropDownOpen = false;
                        this.openedHandler?.Invoke(this, EventArgs.Empty);
                        return;
                    }
                }

                // Shift+F3 builds a VelrinexObject from the database object name and server id,
                // and shows the grid only when the detail view has a desktop.
                if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.F3 && !this.IsReadOnly)
                {
                    this.filterChanged = false;
                    this.IsKeyboardInput = true;

                    VelrinexObject dataObject = new VelrinexObject(this.GetDatabaseObjectName(), this.GetDatabaseObjectName(), GetMundoIdOrServer(this.ServerId, this.GetDatabaseObjectName()), false);

                    if (this.detailView != null && this.detailView.Desktop != null)
                    {
                        ServerConnectorDataTable table = null;
                        if (this.DetailViewEx?.ConnectorDataTable != null)
                        {
                            // The connector table's filter becomes the part of Field.ValueString
                            // before the first occurrence of the looked-up separator string, so a
                            // value "ABC<sep>123" gives the filter "ABC". The grid then opens with
                            // that table; without a connector table, null is passed instead.
                            this.DetailViewEx.ConnectorDataTable.FilterText = this.Field.ValueString.Substring(0, this.Field.ValueString.IndexOf(NameLookup.GetString(5342), StringComparison.Ordinal));
                            table = this.DetailViewEx?.ConnectorDataTable;
                        }

                        await this.detailView.Desktop.ShowObjectGridAsync(dataObject, true, false, null, null, null, true, true, table);
                    }

                    // Handled is set even when no desktop exists, so Shift+F3 is consumed either
                    // way.
                    e.Handled = true;
                }

                if (e.Handled)
                {
                    return;
                }

                if (Keyboard.Modifiers == ModifierKeys.None && e.Key == Key.Insert && !this.IsReadOnly)
                {
                    if (this.detailView?.ActiveControl is VelrinexControlField)
                    {
                        this.IsKeyboardInput = true;
                        this.detailView.HandleAdorner((VelrinexControlField)this.detailView.ActiveControl, NameLookup.GetString(57178), false);
                    }

                    // Handled is set even when the active control is not a VelrinexControlField,
                    // so the key is consumed without any action.
                    e.Handled = true;
                }

                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (e.Key == Key.I && !this.IsReadOnly)
                    {
                        if (this.detailView?.ActiveControl is VelrinexControlField)
                        {
                            this.IsKeyboardInput = true;
                            this.detailView.HandleAdorner((VelrinexControlField)this.detailView.ActiveControl, NameLookup.GetString(57224), false);
                        }

                        e.Handled = true;
                    }
                    else if ((e.Key == Key.Add || e.Key == Key.OemPlus) && !this.IsReadOnly)
                    {
                        if (this.detailView?.ActiveControl is VelrinexControlField)
                        {
                            this.IsKeyboardInput = true;
                            this.detailView.HandleAdorner((VelrinexControlField)this.detailView.ActiveControl, NameLookup.GetString(57178), false);
                        }

                        e.Handled = true;
                    }
                    else if (e.Key == Key.F && !this.IsReadOnly)
                    {
                        if (this.detailView?.ActiveControl is VelrinexControlField)
                        {
                            // Ctrl+F opens the popup anchored on the filter text box, but only
                            // when the detail view's active control is a field.
                            this.ShowPopup(this.FiltertextBox);
                        }

                        e.Handled = true;
                    }
                    else if (e.Key == Key.V && !this.IsReadOnly)
                    {
                        // Ctrl+V returns without marking the key handled, so the paste reaches the
                        // text box normally.
                        _ = this.FiltertextBox.Text;
                        return;
                    }
                }

                // Unlike the Ctrl and plain Insert branches, the Alt combinations mark the key
                // handled only when the active control is a field. In any other case the key falls
                // through to the popup checks. Alt+Insert is also processed regardless of
                // IsReadOnly.
                if (Keyboard.Modifiers == (ModifierKeys.Alt | ModifierKeys.Control) && e.Key == Key.I && !this.IsReadOnly)
                {
                    if (this.detailView?.ActiveControl is VelrinexControlField)
                    {
                        this.IsKeyboardInput = true;
                        this.detailView.HandleAdorner((VelrinexControlField)this.detailView.ActiveControl, NameLookup.GetString(57224), true);
                        e.Handled = true;
                    }
                }

                if (Keyboard.Modifiers == ModifierKeys.Alt && e.Key == Key.Insert)
                {
                    if (this.detailView?.ActiveControl is VelrinexControlField)
                    {
                        this.IsKeyboardInput = true;
                        this.detailView.HandleAdorner((VelrinexControlField)this.detailView.ActiveControl, NameLookup.GetString(57178), true);
                        e.Handled = true;
                    }
                }

                if (e.Handled)
                {
                    return;
                }

                // While the popup grid is visible, any modifier ends processing without further
                // action.
                if (this.popupGrid.IsVisible)
                {
                    if (Keyboard.Modifiers != ModifierKeys.None)
                    {
                        return;
                    }

                    switch (e.Key)
                    {
                        case Key.Tab:
                        case Key.Enter:
                            if (!this.IsReadOnly)
                            {
                                // IsCommitting is raised for the whole commit. Multi-select mode
                                // hands the grid's selected item to SelectItemAsync, and
                                // single-select mode searches with the grid's first selected Guid.
                                this.IsCommitting = true;
                                this.IsKeyboardInput = true;

                                if (this.EnableMultiSelectInFilters)
                                {
                                    await this.SelectItemAsync(this.ContentGrid.gridDataControl1.SelectedItem, true);
                                }
                                else
                                {
                                    // The grid's selection is used only if the user moved with the
                                    // arrow keys or typed filter text. Pressing Enter right after
                                    // opening, with an empty box and no arrow moves, passes null.
                                    string value = this.isKeyNavigation || !string.IsNullOrEmpty(this.FiltertextBox.Text) ? this.ContentGrid.SelectedGuids.FirstOrDefault() : null;
                                    await this.WildcardFilterSearchWithParameters(value, true);
                                }

                                // The popup is closed only after the value has been set, so
                                // IsCommitting stays true while the value is being written.
                                this.RegularPopup.IsOpen = false;
                                this.IsCommitting = false;
                                e.Handled = true;
                            }
                            break;

                        case Key.Escape:
                            // Escape only marks keyboard input and consumes the key; it does not
                            // close the popup here.
                            this.IsKeyboardInput = true;
                            e.Handled = true;
                            break;

                        case Key.Up:
                            // isKeyNavigation records that arrow keys were used, which the
                            // Enter/Tab case relies on to take the grid's selection.
                            this.isKeyNavigation = true;
                            this.ContentGrid.MoveUp(false);
                            e.Handled = true;
                            break;

                        case Key.Down:
                            this.isKeyNavigation = true;
                            this.ContentGrid.MoveDown(false);
                            e.Handled = true;
                            break;
                    }
                }
                else if (this.IsFiltering && Keyboard.Modifiers == ModifierKeys.None && (e.Key == Key.Enter || e.Key == Key.Tab) && this.filterChanged)
                {
                    // Blank or whitespace-only text runs the wildcard search with an empty string
                    // and clears filterChanged.
                    if (this.FiltertextBox.Text.Trim().Length == 0)
                    {
                        await this.WildcardFilterSearchWithParameters(string.Empty, true);
                        this.filterChanged = false;
                        e.Handled = true;
                    }
                    else if (this.SelectedText != null)
                    {
                        // With a selection present, the filter is marked active and the detail
                        // view opens, the same way as plain F3 when not filtering.
                        this.filterChanged = false;
                        e.Handled = true;
                        this.isFilterActive = true;
                        await this.DisplayDetailViewAsync(false, false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at Error level and not rethrown.
                this.Log(ex, null, true, global::Common.Logging.LogLevel.Error, NameLookup.GetString(197444));
            }
        }
    }
}
