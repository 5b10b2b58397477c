/*
 * Keeps a bounded back-and-forward history of non-null items around a cursor index. Push discards
 * every entry after the cursor, drops the oldest entry when the list is full, and then appends.
 * GoBack and GoForward move the cursor one step and return the item there, or null at either end
 * without moving it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.HistoryManager
{
    public class HistoryManager<T> where T : class
    {
        private readonly List<T> _historyItems;
        private readonly int _maxElements;
        private int _currentIndex;

        public HistoryManager(int maxElements = 20)
        {
            _historyItems = new List<T>();
            _maxElements = maxElements;
            // -1 marks an empty history; the first Push moves the cursor to 0.
            _currentIndex = -1;
        }

        public void Push(T element)
        {
            if (element == null)
                return;

            // After stepping back, a new push cuts off the forward entries: with 3 items and the
            // cursor at 0, items 1 and 2 are removed.
            if (_historyItems.Count > _currentIndex + 1)
                _historyItems.RemoveRange(_currentIndex + 1, _historyItems.Count - _currentIndex - 1);

            if (_historyItems.Count >= _maxElements)
            {
                _historyItems.RemoveAt(0);
                // Keeps the cursor on the same item after the list shifts left by one.
                _currentIndex--;
            }

            _historyItems.Add(element);
            _currentIndex++;
        }

        public bool Exists(T element)
        {
            // object.Equals calls the item's overridden Equals, so an item that is value-equal to
            // a stored one counts as existing.
            return _historyItems.Any(e => Equals(e, element));
        }

        public T GoBack()
        {
            // The pre-decrement moves the cursor before the read; at index 0 it returns null and
            // the cursor stays where it is.
            return _currentIndex <= 0 ? null : _historyItems[--_currentIndex];
        }

        public T GoForward()
        {
            return _currentIndex + 1 >= _historyItems.Count ? null : _historyItems[++_currentIndex];
        }

        public bool CanGoBack()
        {
            return _currentIndex > 0;
        }

        public bool CanGoForward()
        {
            return _currentIndex + 1 < _historyItems.Count;
        }
    }
}
