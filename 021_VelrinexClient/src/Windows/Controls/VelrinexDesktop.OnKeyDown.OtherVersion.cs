/*
 * Handles the Enter key for the desktop control, choosing an action from what is currently shown.
 * With no modifier keys held, Enter closes the search popup and then does one of these: searches
 * the menu, filters the content, accepts a grid selection, opens the focused object, or moves to
 * the parent group. The isInitialized flag is shared with the rest of the class and is cleared
 * here, so only the first Enter after it is set takes the plain filter path. Exceptions are logged
 * rather than rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Interfaces;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region private members

        /// <summary>
        /// The handler is async void, so the surrounding try/catch is the only thing stopping an
        /// exception from reaching the dispatcher.
        /// </summary>
        private async void VelrinexDesktop_OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Shift+Enter or Ctrl+Enter returns here without setting Handled, leaving the key
                // to other handlers.
                if (Keyboard.Modifiers != ModifierKeys.None)
                {
                    return;
                }

                if (e.Key == Key.Enter)
                {
                    this.CloseSearchPopup();

                    var desktopMenu = Content as DesktopMenu;

                    if (desktopMenu != null)
                    {
                        // With no group selected, Enter searches the menu. The filter is awaited
                        // before SelectAll, so the query stays highlighted and the next keystroke
                        // replaces it.
                        if (desktopMenu.SelectedGroup == null)
                        {
                            await ((IDesktop)this.Content).Filter(this.SearchBox.Text, null);
                            this.SearchBox.SelectAll();

                            if (desktopMenu.HasSearchResults)
                            {
                                // The trimmed query is recorded as a search item only when the
                                // filter produced results; otherwise a "nothing found"
                                // notification is shown instead.
                                desktopMenu.AddSearchItem(this.SearchBox.Text.Trim(), null);
                            }
                            else
                            {
                                this.ShowNotification(Velrinex.Client.Common.LanguagePack.Resources.NothingFound, true);
                            }

                            desktopMenu.GroupsPanel.Visibility = Visibility.Collapsed;
                            desktopMenu.TilesPanel.Visibility = Visibility.Collapsed;
                        }

                        // Clearing the flag makes the menu skip the first-filter branch below and
                        // fall through to the view, grid or group checks.
                        this.isInitialized = false;
                    }

                    // The first Enter on non-menu content after initialization filters with the
                    // current text and clears the flag, so later Enters reach the view and grid
                    // branches.
                    if (this.isInitialized && !(this.Content is DesktopMenu))
                    {
                        this.isInitialized = false;

                        if (this.Content is VelrinexGrid)
                        {
                            await ((IDesktop)this.Content).Filter(this.SearchBox.Text, null);
                        }
                        else
                        {
                            await ((IDesktop)this.Content).Filter(this.SearchBox.Text, null);
                        }

                        this.SearchBox.SelectAll();
                    }
                    else if (this.ActiveView != null)
                    {
                        // In an active view, the filter runs again only when the trimmed query is
                        // empty; any other text leaves the view unchanged.
                        if (this.SearchBox.Text.Trim().Length == 0)
                        {
                            await ((IDesktop)this.Content).Filter(this.SearchBox.Text, null);
                        }

                        e.Handled = true;
                    }
                    else if (this.ActiveGrid != null)
                    {
                        var gridType = this.ActiveGrid.GridType;

                        // A selection grid accepts its chosen row or rows. Any other grid opens
                        // the focused row's object when rows are visible, or refilters on an empty
                        // query.
                        if (gridType == GridType.Selection)
                        {
                            await this.ActiveGrid.AcceptSelection(false);
                        }
                        else if (gridType == GridType.MultiSelection)
                        {
                            await this.ActiveGrid.AcceptMultiSelection(false);
                        }
                        else if (this.ActiveGrid.Grid.VisibleRowCount != 0)
                        {
                            await this.OpenObject(this.ActiveGrid.FocusedRow.ObjectId, this.SearchBox, false, false);
                        }
                        else if (this.SearchBox.Text.Trim().Length == 0)
                        {
                            await ((IDesktop)this.Content).Filter(this.SearchBox.Text, null);
                        }

                        e.Handled = true;
                    }
                    else
                    {
                        var menu = Content as DesktopMenu;

                        // When there is no view or grid but a menu group is selected, Enter
                        // navigates up to that group's parent.
                        if (menu?.SelectedGroup != null)
                        {
                            await this.NavigateToGroup(menu.SelectedGroup.Parent, false);
                        }
                    }

                    // Every unmodified Enter is marked handled, whichever branch ran.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Error");
            }
        }

        #endregion
    }
}
