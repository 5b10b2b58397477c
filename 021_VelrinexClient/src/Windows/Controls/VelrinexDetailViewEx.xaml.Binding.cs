using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx
{
    /// <summary>
    /// Exceptions are logged in the catch below and not rethrown, because one escaping an async
    /// void handler could not be caught by any caller.
    /// </summary>
    async void DetailView_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            EventBeforeKeyDown eventBeforeKeyDown = new EventBeforeKeyDown(this, e);
            // A key already handled by a child is never passed to the plugins or to any of the
            // handling below.
            if (e.Handled == false)
            {
                await this.LinkedToComponent.Plugins.RaiseKeyEventAsync(this, eventBeforeKeyDown, BeforeKeyDownActionName);
                // The plugins decide whether the form handles the key at all; once they mark it
                // handled, every later stage is skipped.
                e.Handled = eventBeforeKeyDown.Handled;
            }

            if (e.Handled == false)
            {
                // These flags test for a modifier being present, so other modifiers may also be
                // held. The Keyboard.Modifiers checks further down test for exact equality.
                bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
                bool alt = (Keyboard.Modifiers & ModifierKeys.Alt) != 0;
                bool control = (Keyboard.Modifiers & ModifierKeys.Control) != 0;

                if (shift && alt && control)
                {
                    Key key = e.Key;
                    if (key == Key.D)
                    {
                        await await this.Dispatcher.InvokeAsync(() => this.UpdateViewAsync());
                        e.Handled = true;
                    }
                    else if (key == Key.S)
                    {
                        // These branches leave the Control checks below still running. In design
                        // mode, Shift+Alt+Ctrl+S therefore runs InitializeAsync2 and then
                        // SaveDesign as well.
                        await await this.Dispatcher.InvokeAsync(() => this.InitializeAsync2());
                        e.Handled = true;
                    }
                }

                if (control && e.Key == Key.V && this.DesignMode)
                {
                    await await this.Dispatcher.InvokeAsync(() => this.SaveChangesAsync());
                    e.Handled = true;
                }

                if (control && e.Key == Key.L && this.DesignMode)
                {
                    this.LockSelectedControls();
                    e.Handled = true;
                }

                if (control && e.Key == Key.C && this.DesignMode)
                {
                    this.CopySelectedControls();
                    e.Handled = true;
                }

                if (control && e.Key == Key.S && this.DesignMode)
                {
                    this.SaveDesign(this.SelectedDesignName);
                    e.Handled = true;
                }

                if (e.Handled == false)
                {
                    // Only plain Ctrl pages through records. Ctrl combined with Shift or Alt falls
                    // through to the focus handling below.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        // This is null when focus is not on a VelrinexControlField, and
                        // MoveRecordAsync receives it as is.
                        VelrinexControlField? controlField = FocusManager.GetFocusedElement(this) as VelrinexControlField;
                        Key key = e.Key;
                        if (key == Key.PageUp)
                        {
                            await this.MoveRecordAsync(false, e, controlField);
                        }
                        else if (key == Key.PageDown)
                        {
                            await this.MoveRecordAsync(true, e, controlField);
                        }
                    }
                    else if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        Key key = e.Key;
                        if (key == Key.Escape)
                        {
                            if (this.EditorHost != null)
                            {
                                this.EditorHost.CloseEditor(true);
                            }
                            await this.CancelEditAsync(this.DesignMode);
                            e.Handled = true;
                        }
                        else if (key == Key.PageUp)
                        {
                            if (FocusManager.GetFocusedElement(this) is VelrinexControlField)
                            {
                                // PageUp and PageDown scroll five lines, and only while a field
                                // has focus. Otherwise the key passes on to the focused control.
                                for (int j = 0; j < 5; j++)
                                {
                                    this.ScrollLineUp();
                                }
                                e.Handled = true;
                            }
                        }
                        else if (key == Key.PageDown)
                        {
                            if (FocusManager.GetFocusedElement(this) is VelrinexControlField)
                            {
                                for (int k = 0; k < 5; k++)
                                {
                                    this.ScrollLineDown();
                                }
                                e.Handled = true;
                            }
                        }
                        else if (key == Key.Delete)
                        {
                            // Outside layout customization, Delete is left for the focused control
                            // and the after-key plugins.
                            if (this.layoutControl.IsCustomization)
                            {
                                if (this.layoutControl.HasSelectedItems())
                                {
                                    this.DeleteSelectedControls();
                                    e.Handled = true;
                                }
                                else
                                {
                                    // This returns early, so a Delete in customization with
                                    // nothing selected never reaches the after-key plugins.
                                    return;
                                }
                            }
                        }
                    }
                }

                if (e.Handled == false)
                {
                    // This is reached only when nothing above handled the key. Enter and arrow
                    // keys on a tab header move focus into the form's controls.
                    if (Keyboard.FocusedElement is DXTabItem)
                    {
                        if (Keyboard.Modifiers == ModifierKeys.None)
                        {
                            Key key = e.Key;
                            if (key == Key.Enter || key == Key.Down)
                            {
                                this.FocusNextControl(false);
                                e.Handled = true;
                            }
                            else if (key == Key.Up)
                            {
                                this.FocusPreviousControl();
                                e.Handled = true;
                            }
                            else if (key == Key.Insert)
                            {
                                var grid = this.DetailGrid;
                                if (grid != null)
                                {
                                    // The grid is captured once, so a later change to DetailGrid
                                    // does not affect the refresh in progress.
                                    await await this.Dispatcher.InvokeAsync(() => grid.RefreshDataAsync());
                                    e.Handled = true;
                                }
                            }
                        }
                        else if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Enter)
                        {
                            this.FocusPreviousControl();
                            e.Handled = true;
                        }
                    }
                    else if (Keyboard.FocusedElement is Button)
                    {
                        if (Keyboard.Modifiers == ModifierKeys.None)
                        {
                            Key key = e.Key;
                            // On a button, Tab and Down move to the next control and Shift+Tab
                            // moves back, so this form's own order replaces WPF's tab order.
                            if (key == Key.Tab || key == Key.Down)
                            {
                                this.FocusNextControl(false);
                                e.Handled = true;
                            }
                            else if (key == Key.Up)
                            {
                                this.FocusPreviousControl();
                                e.Handled = true;
                            }
                        }
                        else if (Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Tab)
                        {
                            this.FocusPreviousControl();
                            e.Handled = true;
                        }
                    }
                }
            }

            // The after-key plugins see only keys that neither the before-key plugins nor the form
            // handled.
            if (e.Handled == false)
            {
                EventAfterKeyDown eventAfterKeyDown = new EventAfterKeyDown(this, e);
                await this.LinkedToComponent.Plugins.RaiseKeyEventAsync(this, eventAfterKeyDown, AfterKeyDownActionName);
            }
        }
        catch (Exception ex)
        {
            Velrinex.Client.Windows.Basics.ClientMethods.ShowException(this, ex, null, true, global::Common.Logging.LogLevel.Error, "Problem mit den Delegates");
        }
    }
}
