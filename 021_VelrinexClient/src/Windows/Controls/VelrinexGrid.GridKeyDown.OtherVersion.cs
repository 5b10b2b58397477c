/*
 * Handles key presses for the grid control in a fixed series of stages. First comes an optional
 * custom handler that replaces everything else. Next come special cases for a cell editor that is
 * open. Then extensions get a "before" event, then a shortcut table is chosen by the modifier keys
 * held, and last extensions get an "after" event. e.Handled carries state from one stage to the
 * next: each later stage runs only while it is still false, so a key consumed early never reaches
 * the shortcuts or the extension events. Most shortcuts are run through Container.ExecuteAsync,
 * and any exception from any stage ends up in one error dialog.
 */
using Common.Logging;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Exceptions;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics.Printing;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using Velrinex.Types;
using Newtonsoft.Json;
using Velrinex.Client.Common.Utils.Extensions;
using System;
using System.Windows;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private async void VelrinexGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // When a CustomKeyDown handler is attached, it takes over completely: none of the
            // logic below runs, including the extension before and after events.
            if (CustomKeyDown != null)
            {
                CustomKeyDown.Invoke(sender, e);
                return;
            }

            // Only a VelrinexGrid sender with keyboard navigation enabled is handled; otherwise
            // the key passes on untouched.
            var grid = sender as VelrinexGrid;
            if (grid == null || !grid.IsKeyboardNavigationEnabled)
            {
                e.Handled = false;
                return;
            }

            try
            {
                // While a cell editor is open, some keys are handed back to the editor untouched,
                // and a few are handled here. Keys not named below fall through to the later
                // stages.
                if (gridDataControl1.View.ActiveEditor != null)
                {
                    var editorKey = e.Key;
                    // In the System.Windows.Input.Key enum, Tab and Enter come before Escape,
                    // while Left, Up, Right, Down and Delete come after it. So this comparison
                    // splits the editor keys into these two groups.
                    if (editorKey <= Key.Escape)
                    {
                        // Returning without setting Handled skips every later stage for Tab and
                        // Enter, including the extension events, and leaves the key to the editor
                        // and grid.
                        if (editorKey == Key.Tab || editorKey == Key.Enter)
                            return;

                        // In a read-only grid, Escape is not caught here. It falls through to the
                        // before event and then to the plain Escape shortcut that runs
                        // ValidateAsync.
                        if (editorKey == Key.Escape && !isReadOnly)
                        {
                            gridDataControl1.View.HideEditor();
                            e.Handled = true;
                            return;
                        }
                    }
                    else
                    {
                        switch (editorKey)
                        {
                            case Key.Left:
                                // Left collapses any selection and moves the caret one character
                                // back, stopping at 0. For example, SelectionStart 3 with
                                // SelectionLength 2 becomes a caret at 2.
                                var leftField = gridDataControl1.View.ActiveEditor.DataContext as VelrinexGridControlField;
                                if (leftField != null)
                                {
                                    leftField.EditText.SelectionLength = 0;
                                    if (leftField.EditText.SelectionStart > 0)
                                        leftField.EditText.SelectionStart = leftField.EditText.SelectionStart - 1;
                                }
                                e.Handled = true;
                                return;

                            case Key.Right:
                                var rightField = gridDataControl1.View.ActiveEditor.DataContext as VelrinexGridControlField;
                                if (rightField != null)
                                {
                                    // The end of the selection is compared with Text.Length, not
                                    // with EditText. For example, start 2, length 3 and text
                                    // length 10 give 5 < 10, so the caret moves to 6 with no
                                    // selection. At or past the end, the caret is put at the text
                                    // length.
                                    if (rightField.EditText.SelectionStart + rightField.EditText.SelectionLength < rightField.Text.Length)
                                    {
                                        rightField.EditText.SelectionStart = rightField.EditText.SelectionStart + rightField.EditText.SelectionLength + 1;
                                        rightField.EditText.SelectionLength = 0;
                                    }
                                    else
                                    {
                                        rightField.EditText.SelectionStart = rightField.Text.Length;
                                    }
                                }
                                e.Handled = true;
                                return;

                            // Up, Down and Delete are handed back to the editor unhandled, so with
                            // an open editor they never reach MoveUp, MoveDown or the Delete
                            // shortcut.
                            case Key.Up:
                            case Key.Down:
                            case Key.Delete:
                                return;
                        }
                    }
                }

                // The block below applies only to editable grids.
                if (!isReadOnly && !e.Handled)
                {
                    // With no editor open, Left and Right are marked handled here. Every later
                    // stage checks e.Handled, so in an editable grid these keys never reach the
                    // extension events.
                    if (gridDataControl1.View.ActiveEditor == null)
                    {
                        var navigationKey = e.Key;
                        if (navigationKey == Key.Left || navigationKey == Key.Right)
                            e.Handled = true;
                    }

                    // This Insert case applies only to editable detail grids. Whether Insert then
                    // also reaches the SaveAsync shortcut below depends on whether e.Handled is
                    // still false after this call.
                    if (GridType == GridType.Detail && e.Key == Key.Insert)
                        await Container.ExecuteAsync(() => ConnectAsync(e), () => MarkKeyHandled(e));
                }

                if (!e.Handled)
                {
                    // Extensions can consume the key by setting Handled on the event. Copying it
                    // back can only turn false into true, because this block runs only while
                    // e.Handled is false.
                    var beforeKeyDown = new EventBeforeKeyDown(this, e);
                    await ExtensionManager.Dispatcher.RaiseEventAsync(this, beforeKeyDown, "");
                    e.Handled = beforeKeyDown.Handled;
                }

                if (!e.Handled)
                {
                    // None, Shift and Control are tested by exact equality, so a combination such
                    // as Ctrl+Alt matches none of them. The last branch masks the modifiers, so
                    // Ctrl+Shift+Alt still counts as Ctrl+Shift.
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        var key = e.Key;
                        switch (key)
                        {
                            case Key.Tab:
                                // Outside detail grids, Tab is left unhandled here.
                                if (GridType == GridType.Detail)
                                {
                                    Container.DetailView?.MoveToNextElement();
                                    e.Handled = true;
                                }
                                break;

                            case Key.Enter:
                                await Container.ExecuteAsync(() => NavigateAsync(e), () => MarkKeyHandledUntil(e));
                                break;

                            case Key.Escape:
                                await Container.ExecuteAsync(() => ValidateAsync(e), true);
                                break;

                            // By the time the code gets here, Left and Right are handled only in a
                            // read-only grid with no editor open. An open editor returned earlier,
                            // and an editable grid marked them handled above.
                            case Key.Left:
                            case Key.Right:
                                e.Handled = true;
                                break;

                            case Key.Up:
                                // The false argument is passed to both MoveUp and MoveDown: the
                                // move does not extend the selection.
                                MoveUp(false);
                                e.Handled = true;
                                break;

                            case Key.Down:
                                MoveDown(false);
                                e.Handled = true;
                                break;

                            // Without modifiers, Insert runs SaveAsync. In an editable detail grid
                            // it may already have been handled by ConnectAsync above.
                            case Key.Insert:
                                await Container.ExecuteAsync(() => SaveAsync(e), () => MarkKeyHandledConditional(e));
                                break;

                            // Delete gets here only when no editor is open, since an open editor
                            // returned earlier for this key.
                            case Key.Delete:
                                await Container.ExecuteAsync(() => RefreshAsync4(e), () => MarkKeyHandledIfLoaded(e));
                                break;

                            case Key.Add:
                            case Key.OemPlus:
                                await Container.ExecuteAsync(() => HandleKeyAsync(e), () => MarkKeyHandledWhile(e));
                                break;

                            case Key.Subtract:
                            case Key.OemMinus:
                                await Container.ExecuteAsync(() => ProcessKeyAsync(e), () => MarkKeyHandledAfter(e));
                                break;
                        }
                    }
                    else if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        var key = e.Key;
                        if (key == Key.Tab)
                        {
                            if (GridType == GridType.Detail)
                            {
                                Container.DetailView?.MoveToPreviousElement();
                                e.Handled = true;
                            }
                        }
                        else if (key == Key.Enter)
                        {
                            await Container.ExecuteAsync(() => LoadAsync(e), () => MarkKeyHandledRepeat(e));
                        }
                    }
                    else if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        var key = e.Key;
                        switch (key)
                        {
                            case Key.Enter:
                                // Ctrl+Enter is ignored while a cell is being edited or the
                                // container is busy.
                                if (!gridDataControl1.View.IsEditing && !Container.IsBusy)
                                    await Container.ExecuteAsync(() => CloseAsync(e), () => MarkKeyHandledGuarded(e));
                                break;

                            case Key.Insert:
                            // Ctrl+Insert and Ctrl+C share one action. It is skipped while editing
                            // or while keyboard focus is inside the search control. If there is no
                            // search control, the action is allowed.
                            case Key.C:
                                if (!gridDataControl1.View.IsEditing)
                                {
                                    var copySearchControl = gridDataControl1.View.SearchControl;
                                    if (copySearchControl == null || !copySearchControl.IsKeyboardFocusWithin)
                                        await Container.ExecuteAsync(() => SearchAsync(e), () => MarkKeyHandledLoopDo(e));
                                }
                                break;

                            case Key.A:
                                // Unlike Ctrl+C and Ctrl+V, Ctrl+A needs a search control to
                                // exist. With SearchControl null, Ctrl+A does nothing and stays
                                // unhandled.
                                if (!gridDataControl1.View.IsEditing && gridDataControl1.View.SearchControl != null && !gridDataControl1.View.SearchControl.IsKeyboardFocused)
                                {
                                    SelectAll();
                                    e.Handled = true;
                                }
                                break;

                            case Key.E:
                                await Container.ExecuteAsync(() => OpenAsync(e), () => MarkHandled(e));
                                break;

                            case Key.F:
                                // Ctrl+F opens the search panel only when it is not already shown
                                // and the view is a TableView. In every other case the key stays
                                // unhandled.
                                if (!gridDataControl1.View.ActualShowSearchPanel)
                                {
                                    var tableView = gridDataControl1.View as TableView;
                                    if (tableView != null)
                                    {
                                        new TableViewCommands(tableView).ShowSearchPanel.Execute(null);
                                        e.Handled = true;
                                    }
                                }
                                break;

                            case Key.V:
                                if (!gridDataControl1.View.IsEditing)
                                {
                                    var pasteSearchControl = gridDataControl1.View.SearchControl;
                                    // Ctrl+V uses the same guard as Ctrl+C: it does nothing while
                                    // editing or while focus is within the search control.
                                    if (pasteSearchControl == null || !pasteSearchControl.IsKeyboardFocusWithin)
                                        await Container.ExecuteAsync(() => ExportAsync(e), () => MarkKeyHandledSimple(e));
                                }
                                break;
                        }
                    }
                    else if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
                    {
                        var key = e.Key;
                        // Ctrl+Shift with any key other than C or X is left unhandled.
                        if (key == Key.C)
                            await Container.ExecuteAsync(() => RefreshAsync2(e), () => Complete(e));
                        else if (key == Key.X)
                            await Container.ExecuteAsync(() => SaveAsync2(e), () => Finish(e));
                    }
                }

                if (!e.Handled)
                {
                    // The after event fires only for keys that no earlier stage consumed. Its
                    // Handled value is not read back.
                    var afterKeyDown = new EventAfterKeyDown(this, e);
                    await ExtensionManager.Dispatcher.RaiseEventAsync(this, afterKeyDown, "");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including those thrown from the awaited ExecuteAsync calls, is
                // caught here and shown with error log level. The method is async void, so an
                // exception that escaped it could not be caught by whoever raised the event.
                Velrinex.Client.Windows.Basics.ClientMethods.ShowException(this, ex, null, true, LogLevel.Error);
            }
        }
    }
}
