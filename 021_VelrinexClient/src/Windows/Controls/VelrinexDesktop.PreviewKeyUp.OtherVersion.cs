/*
 * Routes key-up presses on the desktop to navigation, search, deletion and copy actions. Each
 * press first goes through HandleKeyCode, and then the current modifier state picks a branch. With
 * no modifier, Tab moves focus and the arrow keys move the menu selection. With no modifier or
 * Shift alone, other keys may open search. With Ctrl, Delete removes selected grid rows and C
 * copies the active detail view.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Application;
using ComboBoxEdit = DevExpress.Xpf.Editors.ComboBoxEdit;
using Panel = System.Windows.Controls.Panel;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Controls.Dashboard.Interfaces;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region EventMethodes
        /// <summary>
        /// The handler is async void, so the catch below is the only place its exceptions are
        /// handled.
        /// </summary>
        private async void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // While this flag is set, every key-up is swallowed before any handling runs.
            if (isTemplateApplied)
            {
                e.Handled = true;
                return;
            }
            try
            {
                // HandleKeyCode runs for every key first, and the branches below still run after
                // it.
                await HandleKeyCode(e);
                // Tab with no modifier or with Shift is marked handled so the event is not routed
                // further.
                if ((Keyboard.Modifiers == ModifierKeys.None || Keyboard.Modifiers == ModifierKeys.Shift) && e.Key == Key.Tab)
                {
                    e.Handled = true;
                }
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    await OpenSearchIfPossible(e);
                }
                // Modifiers are read again after the awaits, so they reflect the keyboard state at
                // this point.
                var modifiers = Keyboard.Modifiers;
                if (modifiers == ModifierKeys.None)
                {
                    var key = e.Key;
                    if (key == Key.Tab)
                    {
                        // Focus goes to the first child element if there is one, otherwise to the
                        // main content.
                        if (ChildElements.Any())
                        {
                            ChildElements.First().Focus();
                        }
                        else
                        {
                            MainContent.Focus();
                        }
                    }
                    else if (key == Key.Left)
                    {
                        // Arrow keys act only when the main content is a DesktopMenu with a
                        // selected item; otherwise the event stays unhandled.
                        var menu = MainContent as DesktopMenu;
                        if (menu?.SelectedItem != null)
                        {
                            menu.MoveLeft(false);
                            e.Handled = true;
                        }
                    }
                    else if (key == Key.Right)
                    {
                        var menu = MainContent as DesktopMenu;
                        if (menu?.SelectedItem != null)
                        {
                            menu.MoveRight(false);
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        // Any other unmodified key is offered to the search.
                        await OpenSearchIfPossible(e);
                    }
                }
                else if (modifiers == ModifierKeys.Control)
                {
                    var key = e.Key;
                    if (key == Key.Delete)
                    {
                        // Ctrl+Delete acts only when no child windows are open and the main
                        // content is a VelrinexGrid.
                        if (ChildWindows != null && ChildWindows.Count == 0)
                        {
                            VelrinexGrid grid = MainContent as VelrinexGrid;
                            if (grid != null)
                            {
                                await grid.DeleteSelectedRowsAsync();
                                e.Handled = true;
                            }
                        }
                    }
                    else if (key == Key.C)
                    {
                        // Ctrl+C copies only when no child windows are open and a detail view is
                        // active.
                        if (ChildWindows.Count == 0 && ActiveDetailViewEx != null)
                        {
                            await ActiveDetailViewEx.CopyToClipboardAsync();
                            e.Handled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from any step are shown to the user here instead of escaping the async
                // void handler.
                WpfHelper.ShowException(this, ex, "EmailInfo.cs-SetValue2");
            }
        }
        #endregion
    }
}
