/*
 * Lets users drag or double-click the headers of floating DevExpress dock groups to restore or
 * maximize the pane window. ApplyFloatGroupState and BindFloatingBorderBackground put data into a
 * small state object, then run that object's method synchronously on the dispatcher at Render
 * priority. The header handlers share the WasMaximized flag: a press on a maximized pane sets it,
 * the next mouse move restores the pane under the cursor, and mouse up clears it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;


using Velrinex.Client.Windows.Controls.Desktop;

using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using ImageBrush = System.Windows.Media.ImageBrush;
using Window = System.Windows.Window;

namespace Velrinex.Client
{
    public partial class MainWindowV2 : Window, IMainWindowV2, INotifyPropertyChanged
    {
        private void ApplyFloatGroupState(FloatGroup itemGroup, bool bHeaderPinned)
        {
            var state = new FloatGroupState();
            state.IsHeaderPinned = bHeaderPinned;

            // Only the first child is examined; if it is not a LayoutGroup the method returns
            // without change.
            var itemTabGroup = itemGroup.Items[0];
            state.HeaderGroup = itemTabGroup as LayoutGroup;

            if (state.HeaderGroup == null)
                return;

            // Invoke blocks until the callback has run at Render priority.
            Dispatcher.Invoke(new Action(state.ApplyHeaderHitTest), DispatcherPriority.Render);
        }

        private void BindFloatingBorderBackground(FloatGroup itemGroup)
        {
            var state = new BorderBindingState();
            state.Owner = this;

            if (itemGroup.Items.Count == 0)
                return;

            var itemTabGroup = itemGroup.Items[0] as LayoutGroup;
            if (itemTabGroup == null)
                return;

            // Takes the nearest ancestor Border that the cached predicate accepts.
            state.border = itemTabGroup.GetVisualParents().OfType<Border>().FirstOrDefault(PredicateCache.Instance.IsBorderPartTwo);

            if (state.border == null)
                return;

            // When BorderBrush is an ImageBrush the binding is skipped; otherwise Background is
            // bound with an empty path, so its source value is this window object itself.
            if (!(state.border.BorderBrush is ImageBrush))
            {
                var binding = new Binding("");
                binding.Source = this;
                state.border.SetBinding(Border.BackgroundProperty, binding);
            }

            Dispatcher.Invoke(new Action(state.WireFloatingHandlers), DispatcherPriority.Render);
        }

        private DevExpress.Xpf.Docking.Platform.FloatingPaneWindow FindFloatingWindow(FrameworkElement e)
        {
            // Two-step search: the nearest matching ancestor Border, then the FloatingPaneWindow
            // above it; null if either step finds nothing.
            var border = e.GetVisualParents().OfType<Border>().FirstOrDefault(PredicateCache.Instance.BorderMatches);
            if (border == null)
                return null;

            return border.GetVisualParents().OfType<DevExpress.Xpf.Docking.Platform.FloatingPaneWindow>().FirstOrDefault();
        }

        private void OnHeaderMouseMove(object sender, MouseEventArgs e)
        {
            if (!WasMaximized) return;

            var window = sender as Grid;
            if (window == null) return;

            var state = new HeaderDragState();
            state.Pane = FindFloatingWindow(window);

            if (state.Pane == null)
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(RunPendingAction));

                return;
            }

            // Cleared before repositioning so later move events leave the window alone.
            WasMaximized = false;

            var win = state.Pane;
            var relativeTo = e.GetPosition(win);
            var screenPosition = win.PointToScreen(relativeTo);

            // Centres the restored width on the cursor: with the cursor at screen X 800 and a
            // restore width of 600, Left becomes 500; Top is the cursor's Y.
            win.Left = screenPosition.X - win.RestoreBounds.Width * 0.5;
            win.Top = screenPosition.Y;
            win.WindowState = WindowState.Normal;

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(state.RefreshPane));
        }

        private void OnHeaderMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button cancels a pending restore-by-drag.
            WasMaximized = false;
        }

        private void OnHeaderMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var window = sender as Grid;
            if (window == null) return;

            var state = new HeaderMaximizeState();
            state.UpdatePane = FindFloatingWindow(window);

            if (state.UpdatePane == null)
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(RunPendingActionOnce));

                return;
            }

            var win = state.UpdatePane;

            if (e.ClickCount == 2)
            {
                // Checks this main window's ResizeMode, not the pane's.
                if (ResizeMode == ResizeMode.CanMinimize || ResizeMode == ResizeMode.NoResize) return;

                win.WindowState = win.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
                return;
            }

            // On a single press, records whether the pane is maximized so that OnHeaderMouseMove
            // can restore it once dragging starts.
            WasMaximized = win.WindowState == WindowState.Maximized;

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(state.UpdateFloatingPane));
        }
    }
}
