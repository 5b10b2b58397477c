/*
 * Wires up events and filter-box handling for the selection box control. The four events declared
 * here keep their subscribers in private delegate fields, updated through lock-free
 * compare-and-swap accessors. While a search is active, mouse entry and filter-button clicks raise
 * RequestSendToTop and take focus, unless the popup grid holds text focus. The filter text box
 * keeps its text across focus loss. An exit key saves the text in SelectedText and a filter click
 * saves it in PendingFilterText. LostFocus writes these back and then clears them. Dispose
 * detaches bindings and releases the popup grid.
 */
namespace Velrinex.Client.Windows.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;

    /// <summary>
    /// Interaktionslogik für VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl, IDisposable
	{
		#region TextAbfragen
		/// <summary>
		/// Each accessor reads the field, builds a new delegate from it and swaps it in only if the
		/// field is still unchanged, so concurrent subscribers need no lock; the events below
		/// repeat this pattern.
		/// </summary>
		public event RoutedEventHandler GotKeyboardFocus
		{
			add
			{
				RoutedEventHandler current = gotKeyboardFocusHandler;
				RoutedEventHandler previous;
				do
				{
					previous = current;
					RoutedEventHandler combined = (RoutedEventHandler)Delegate.Combine(previous, value);
					// CompareExchange returns the value it found, so if it differs from previous
					// another thread changed the field and the loop retries with that newer value.
					current = Interlocked.CompareExchange(ref gotKeyboardFocusHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RoutedEventHandler current = gotKeyboardFocusHandler;
				RoutedEventHandler previous;
				do
				{
					previous = current;
					// Removing a handler that was never added returns the same list, so the swap
					// still succeeds and the loop ends.
					RoutedEventHandler reduced = (RoutedEventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref gotKeyboardFocusHandler, reduced, previous);
				}
				while (current != previous);
			}
		}

		public event RoutedEventHandler PreviewMouseLeftButtonDown
		{
			add
			{
				RoutedEventHandler current = previewMouseLeftButtonDownHandler;
				RoutedEventHandler previous;
				do
				{
					previous = current;
					RoutedEventHandler combined = (RoutedEventHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref previewMouseLeftButtonDownHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RoutedEventHandler current = previewMouseLeftButtonDownHandler;
				RoutedEventHandler previous;
				do
				{
					previous = current;
					RoutedEventHandler reduced = (RoutedEventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref previewMouseLeftButtonDownHandler, reduced, previous);
				}
				while (current != previous);
			}
		}

		public event EventHandler RequestSendToTop
		{
			add
			{
				EventHandler current = requestSendToTopHandler;
				EventHandler previous;
				do
				{
					previous = current;
					EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref requestSendToTopHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				EventHandler current = requestSendToTopHandler;
				EventHandler previous;
				do
				{
					previous = current;
					EventHandler reduced = (EventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref requestSendToTopHandler, reduced, previous);
				}
				while (current != previous);
			}
		}

		public event EventHandler RequestSendToBottom
		{
			add
			{
				// Subscriptions to this event are stored in openedHandler.
				EventHandler current = openedHandler;
				EventHandler previous;
				do
				{
					previous = current;
					EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref openedHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				EventHandler current = openedHandler;
				EventHandler previous;
				do
				{
					previous = current;
					EventHandler reduced = (EventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref openedHandler, reduced, previous);
				}
				while (current != previous);
			}
		}
		#endregion

		#region Auslöser MasterState request
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			// Outside a search the early return also skips base.OnMouseEnter.
			if (!isSearching)
				return;
			// A null popup grid counts as having no text focus; when its text field does have
			// keyboard focus, nothing is raised, since this.Focus() would take focus away from it.
			if (popupGrid == null || !popupGrid.KeyboardFocusForText)
			{
				requestSendToTopHandler?.Invoke(this, EventArgs.Empty);
				this.Focus();
			}
			base.OnMouseEnter(e);
		}
		#endregion

		#region Dispose
		public void Dispose()
		{
			// Bindings are removed before DataContext is cleared, so nulling the context updates
			// no bound values.
			BindingOperations.ClearAllBindings(this);
			this.DataContext = null;
			this.detailView = null;
			// The null check lets Dispose run again after popupGrid has been set to null.
			if (popupGrid != null)
				popupGrid.Dispose();
			popupGrid = null;
			AttachedValueGuid = null;
			AttachedValue = string.Empty;
        }
        #endregion

        private void RaiseValueChanged(object sender, RoutedEventArgs e)
        {
            // Forwards the routed args unchanged to loadedAll subscribers, with this control as
            // sender.
            loadedAll?.Invoke(this, e);
        }

        private void SyncFilterText(object sender, RoutedEventArgs e)
        {
            // IsKeyboardFocusWithin is also true when a child of the text box holds focus.
            IsFilterFocused = FiltertextBox.IsKeyboardFocusWithin;
        }

        private async void FiltertextBox_LostFocus(object sender, RoutedEventArgs e)
		{
            {
                // Text captured by OnFilterKeyDown on an exit key replaces anything typed since,
                // and clearing it makes it apply only once.
                if (SelectedText != null)
                    FiltertextBox.Text = SelectedText;
                SelectedText = null;
            }

			// The text saved by a filter click returns only if the box is left empty: with "abc"
			// saved, an empty box becomes "abc" but a typed "x" stays "x"; either way the saved
			// value is then dropped.
			if (PendingFilterText != null && (FiltertextBox.Text == null || FiltertextBox.Text.Length <= 0))
				FiltertextBox.Text = PendingFilterText;
            PendingFilterText = null;

            await VelrinexDetailViewEx.OnAsyncSel().ConfigureAwait(true);
		}

        private async void FilterButtonNew_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            isSearching = true;
            // Moving focus here means the LostFocus handler runs when the user leaves the box.
            FiltertextBox.Focus();
        }

        private void HandleFilterButtonClick(object sender, RoutedEventArgs e)
        {
            isSearching = true;
            SelectedText = null;
            // Saved so that FiltertextBox_LostFocus can restore it if the box is left empty.
            PendingFilterText = FiltertextBox.Text;
            if (popupGrid == null || !popupGrid.KeyboardFocusForText)
            {
                requestSendToTopHandler?.Invoke(this, EventArgs.Empty);
                this.Focus();
            }
            FiltertextBox.Cursor = Cursors.IBeam;
            // Both flags are set together to show the filter as focused and open.
            IsFilterFocused = true;
            IsFilterOpen = true;
        }

        #region Binding
        #region AttachedValueGuid
        #endregion
        #endregion

        #region Filterleditions
        #region KeyUP
        private void OnFilterKeyDown(object sender, KeyEventArgs e)
		{
			// Read-only boxes never capture text, so their LostFocus keeps whatever the box holds.
			if (VelrinexDetailViewEx.IsExitControlButton(e.Key) && !IsReadOnly)
				SelectedText = FiltertextBox.Text;
		}
        #endregion
        #endregion

		#region Toolbar
		#endregion
	}
}
