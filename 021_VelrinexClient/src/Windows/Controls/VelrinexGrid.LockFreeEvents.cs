/*
 * Declares eight public events of the grid with hand-written add and remove accessors, along with
 * the grid's editor-gating and first-load handlers. Every accessor updates its backing delegate
 * field with a compare-and-swap loop, so threads that subscribe and unsubscribe at the same time
 * lose no handler and need no lock. The ShowingEditor handler passes its event arguments to a
 * nested static helper. That helper cancels editing for a read-only grid or when CanEdit is false.
 * The load handler only sets a flag once the control has loaded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IFocusableElement,
        IDesktopUserControlWithSettings ,IReportUIGrid
    {

        /// <summary>
        /// Subscribers are kept as one multicast delegate in afterSelectRowHandler. Delegates are
        /// immutable, so each change builds a new delegate instead of altering the old one, then
        /// publishes it atomically.
        /// </summary>
        public event AfterSelectRowEventHandler AfterSelectRow
        {
            add
            {
                // Snapshot of the field. On each retry it is refreshed from the value
                // CompareExchange returns, so the field itself is read directly only once.
                AfterSelectRowEventHandler current = afterSelectRowHandler;
                AfterSelectRowEventHandler original;
                do
                {
                    original = current;
                    // Combining with a null original yields value itself, so the first subscriber
                    // needs no special case. Adding the same handler twice makes it run twice.
                    AfterSelectRowEventHandler combined = (AfterSelectRowEventHandler)Delegate.Combine(original, value);
                    // Stores combined only if the field still holds original, and returns whatever
                    // it found there. If another thread published a list in the meantime, current
                    // differs and the loop retries against that newer list. Example: A reads X, B
                    // publishes X+h2, A's exchange returns X+h2, and A recombines to X+h2+h1.
                    current = Interlocked.CompareExchange(ref afterSelectRowHandler, combined, original);
                }
                while (current != original);
            }
            remove
            {
                AfterSelectRowEventHandler current = afterSelectRowHandler;
                AfterSelectRowEventHandler original;
                do
                {
                    original = current;
                    // Remove takes out the last occurrence of value, and removing the only handler
                    // yields null. Removing a handler that was never added returns original
                    // unchanged, so the exchange succeeds on the first pass with no effect.
                    AfterSelectRowEventHandler reduced = (AfterSelectRowEventHandler)Delegate.Remove(original, value);
                    // Uses the same compare-and-swap retry as add, so a concurrent add is never
                    // overwritten by a stale reduced list.
                    current = Interlocked.CompareExchange(ref afterSelectRowHandler, reduced, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        /// Same lock-free accessor pattern as AfterSelectRow, backed by closeMeHandler.
        /// </summary>
        public event EventHandler CloseMe
        {
            add
            {
                EventHandler current = closeMeHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref closeMeHandler, combined, original);
                }
                while (current != original);
            }
            remove
            {
                EventHandler current = closeMeHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref closeMeHandler, reduced, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        /// Same pattern, backed by afterDeleteRowsHandler.
        /// </summary>
        public event EventHandler AfterDeleteRows
        {
            add
            {
                EventHandler current = afterDeleteRowsHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref afterDeleteRowsHandler, combined, original);
                }
                while (current != original);
            }
            remove
            {
                EventHandler current = afterDeleteRowsHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref afterDeleteRowsHandler, reduced, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        /// Same compare-and-swap add and remove loops as the events above.
        /// </summary>
        public event EventHandler OnSetDesignMode
        {
            add
            {
                EventHandler current = selectionChangedHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref selectionChangedHandler, combined, original);
                }
                while (current != original);
            }
            remove
            {
                EventHandler current = selectionChangedHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref selectionChangedHandler, reduced, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        /// Same pattern, backed by afterSetColumnsHandler.
        /// </summary>
        public event EventHandler AfterSetColumns
        {
            add
            {
                EventHandler current = afterSetColumnsHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref afterSetColumnsHandler, combined, original);
                }
                while (current != original);
            }
            remove
            {
                EventHandler current = afterSetColumnsHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref afterSetColumnsHandler, reduced, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        /// Same pattern, backed by breakOutTopHandler.
        /// </summary>
        public event EventHandler BreakOutTop
        {
            add
            {
                EventHandler current = breakOutTopHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref breakOutTopHandler, combined, original);
                }
                while (current != original);
            }
            remove
            {
                EventHandler current = breakOutTopHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref breakOutTopHandler, reduced, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        /// Same pattern for the AfterRefreshEventHandler delegate type. The cast after Combine and
        /// Remove must match the type of the field passed to CompareExchange.
        /// </summary>
        public event AfterRefreshEventHandler AfterRefresh
        {
            add
            {
                AfterRefreshEventHandler current = afterRefreshEventHandler;
                AfterRefreshEventHandler original;
                do
                {
                    original = current;
                    AfterRefreshEventHandler combined = (AfterRefreshEventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref afterRefreshEventHandler, combined, original);
                }
                while (current != original);
            }
            remove
            {
                AfterRefreshEventHandler current = afterRefreshEventHandler;
                AfterRefreshEventHandler original;
                do
                {
                    original = current;
                    AfterRefreshEventHandler reduced = (AfterRefreshEventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref afterRefreshEventHandler, reduced, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        /// Same compare-and-swap add and remove loops as the events above.
        /// </summary>
        public event EventHandler RequestSaveFormular
        {
            add
            {
                EventHandler current = closedHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref closedHandler, combined, original);
                }
                while (current != original);
            }
            remove
            {
                EventHandler current = closedHandler;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref closedHandler, reduced, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        /// Declared async void because event handlers must return void. An exception escaping the
        /// await is raised on the caller's synchronization context, not returned to the raiser.
        /// </summary>
        private async void TableViewCastedOnShowingEditor(
            
            object sender,
            ShowingEditorEventArgs showingEditorEventArgs)
        {
            // The raiser inspects e.Cancel after this handler returns. The cancellation takes
            // effect only because OnShowingEditorAsync sets Cancel before returning an
            // already-completed task, so the await continues synchronously. A helper that awaited
            // real work before setting Cancel would act too late.
            await ShowingEditorHandler.OnShowingEditorAsync(this, showingEditorEventArgs);
        }

        /// <summary>
        /// hasLoaded only moves from false to true here, and this handler never resets it, so the
        /// flag records that the first Loaded event has happened.
        /// </summary>
        private void OnFirstLoaded(object sender, RoutedEventArgs e)
        {
            if (!hasLoaded)
            {
                this.hasLoaded = true;
            }
        }

        /// <summary>
        /// Keeps the editor rule in one static method that takes the grid explicitly. Because the
        /// class is nested, it can read the grid's private isReadOnly field.
        /// </summary>
        private static class ShowingEditorHandler
        {
            /// <summary>
            /// No editor opens in a read-only grid or for a user who may not edit it.
            /// </summary>
            public static Task OnShowingEditorAsync(VelrinexGrid grid, ShowingEditorEventArgs e)
            {
                // Either condition alone blocks editing. A read-only grid cancels even when
                // CanEdit is true, and a false CanEdit cancels even in an editable grid.
                if (grid.isReadOnly || !grid.CanEdit)
                {
                    // Cancel is only ever set to true here, never cleared, so a cancellation
                    // already made by another handler of the same event is kept.
                    e.Cancel = true;
                }

                // Returns a completed task so the caller's await finishes without yielding.
                return Task.CompletedTask;
            }
        }
}
}
