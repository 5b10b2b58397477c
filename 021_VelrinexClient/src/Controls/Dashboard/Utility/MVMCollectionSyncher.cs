/*
 * Wraps a caller's ICollection<T> and forwards every read and write to it, raising
 * CollectionChanged after the mutating calls made through the wrapper. Add raises an Add event for
 * the item, Remove raises one only when something was removed, and Clear and AddRange raise a
 * single Reset. Changes made directly on the wrapped collection raise nothing. After Dispose the
 * wrapped reference is null, so later member calls throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Controls.Dashboard.Utility
{
    public class MVMCollectionSyncher<T> : ICollection<T>, INotifyCollectionChanged, IDisposable
    {
        /// <summary>
        /// Holds the caller's collection by reference, so the wrapper and the caller see the same
        /// contents.
        /// </summary>
        ICollection<T> _Wrapped;

        public MVMCollectionSyncher(ICollection<T> wrappedCollection)
        {
            if (wrappedCollection == null)
            {
                throw new ArgumentNullException("wrappedCollection", "The collection to wrap cannot be null.");
            }
            _Wrapped = wrappedCollection;
        }

        /// <summary>
        /// Only drops the wrapped reference; CollectionChanged subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            _Wrapped = null;
        }

        #region ICollection members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Wrapped.GetEnumerator();
        }
        public IEnumerator<T> GetEnumerator()
        {
            return _Wrapped.GetEnumerator();
        }
        /// <summary>
        /// Raises one Reset after all items are added, even when elements is empty, instead of one
        /// Add event per item.
        /// </summary>
        public void AddRange(ICollection<T> elements)
        {
            foreach (var item in elements)
                _Wrapped.Add(item);

            Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public void Add(T item)
        {
            _Wrapped.Add(item);

            Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }
        public void Clear()
        {
            _Wrapped.Clear();
            Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public bool Contains(T item)
        {
            return _Wrapped.Contains(item);
        }
        public void CopyTo(T[] array, int arrayIndex)
        {
            _Wrapped.CopyTo(array, arrayIndex);
        }
        /// <summary>
        /// The element at the index, in the wrapped collection's enumeration order.
        /// </summary>
        public T this[int index] => _Wrapped.ElementAt(index);

        public int Count
        {
            get { return _Wrapped.Count; }
        }
        public bool IsReadOnly
        {
            get { return _Wrapped.IsReadOnly; }
        }
        public bool Remove(T item)
        {
            var removed = _Wrapped.Remove(item);

            // When the item is not found, the collection is unchanged and no event is raised.
            if (removed)
                Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));

            return removed;
        }
        #endregion


        #region CollectionChanged event
        /// <summary>
        /// Keeps the subscriber delegates out of the serialized field data.
        /// </summary>
        [field: NonSerialized]
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        void Notify(NotifyCollectionChangedEventArgs e)
        {
            // Reads the event into a local so a handler that unsubscribes between the null check
            // and the call cannot cause a null invoke.
            NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
            if (eventHandler != null)
                eventHandler(this, e);
        }
        #endregion
    }
    /// <summary>
    /// Adds a ChangedVariable slot to the standard args; the constructor takes only the action, so
    /// the variable is assigned afterwards through the setter.
    /// </summary>
    public class NotifyCollectionChangedEventArgsWithModifiedVariable : NotifyCollectionChangedEventArgs
    {
        private DashboardVariableWithValueViewModel _ChangedVariable;
        public DashboardVariableWithValueViewModel ChangedVariable
        {
            get
            {
                return _ChangedVariable;
            }
            set
            {
                _ChangedVariable = value;
            }
        }

        public NotifyCollectionChangedEventArgsWithModifiedVariable(
          NotifyCollectionChangedAction action) : base(action)
        {
        }
    }
}
