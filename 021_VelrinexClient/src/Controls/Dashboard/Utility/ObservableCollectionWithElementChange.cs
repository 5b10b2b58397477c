/*
 * Wraps an ObservableCollection<T>, forwards its list operations, and keeps each element's
 * PropertyChanged hooked to a private handler so that element property changes come out as a
 * separate VariableChanged event. The inner collection's CollectionChanged drives this
 * bookkeeping: removed items are unhooked and added items hooked before the wrapper re-raises
 * CollectionChanged. IsActive mutes both outgoing events but never the bookkeeping, so
 * subscriptions match membership even while silent. FireCollectionChanged pushes a Reset through
 * the same path on demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;

namespace Velrinex.Client.Controls.Dashboard.Utility
{
    public sealed class ObservableCollectionWithElementChange<T> : ICollection<T>, IEnumerable<T>, IEnumerable, INotifyCollectionChanged, IList<T>, IList, ICollection where T: INotifyPropertyChanged
    {
        private readonly ObservableCollection<T> _observableCollection;
        /// <summary>
        /// When false, no events leave the wrapper, yet element subscriptions keep being updated;
        /// every constructor starts it as true.
        /// </summary>
        private bool _isActive;

        public bool IsActive
        {
            get => _isActive;
            set => _isActive = value;
        }

        public int Count => _observableCollection.Count;

        public object SyncRoot => ((ICollection)_observableCollection).SyncRoot;

        public bool IsSynchronized => ((ICollection)_observableCollection).IsSynchronized;

        public bool IsReadOnly => false;

        public bool IsFixedSize => ((IList)_observableCollection).IsFixedSize;

        /// <summary>
        /// Returns the inner collection itself; edits made through it still reach the inner
        /// CollectionChanged handler, so element subscriptions stay in step.
        /// </summary>
        public IList<T> Items => _observableCollection;

        #region Events

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// Raised with Reset args whenever a contained element raises PropertyChanged, carrying
        /// that element in ChangedVariable.
        /// </summary>
        public event NotifyCollectionChangedEventHandler VariableChanged;

        #endregion

        #region Constructors

        public ObservableCollectionWithElementChange()
        {
            _isActive = true;
            _observableCollection = new ObservableCollection<T>();
            _observableCollection.CollectionChanged += ObservableCollectionOnCollectionChanged;
        }

        public ObservableCollectionWithElementChange(IEnumerable<T> enumerable)
        {
            _isActive = true;
            // Items passed in here are subscribed directly, because the handler is attached after
            // construction and does not see them.
            _observableCollection = new ObservableCollection<T>(enumerable);
            foreach (var item in _observableCollection)
                item.PropertyChanged += OnObservableCollectionVariableChanged;
            _observableCollection.CollectionChanged += ObservableCollectionOnCollectionChanged;
        }

        public ObservableCollectionWithElementChange(List<T> list)
        {
            _isActive = true;
            // Same as above: items copied from the list are hooked for VariableChanged directly.
            _observableCollection = new ObservableCollection<T>(list);
            foreach (var item in _observableCollection)
                item.PropertyChanged += OnObservableCollectionVariableChanged;
            _observableCollection.CollectionChanged += ObservableCollectionOnCollectionChanged;
        }

        #endregion

        #region CollectionChanged Eventhandling

        /// <summary>
        /// Unhooking old items before hooking new ones means a Replace or Move involving the same
        /// element still leaves exactly one subscription on it.
        /// </summary>
        private void ObservableCollectionOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
                foreach (var oldItem in args.OldItems.Cast<T>())
                    (oldItem as INotifyPropertyChanged)!.PropertyChanged -= OnObservableCollectionVariableChanged;

            if (args.NewItems != null)
                foreach (var newItem in args.NewItems.Cast<T>())
                    (newItem as INotifyPropertyChanged)!.PropertyChanged += OnObservableCollectionVariableChanged;

            // The check comes after the subscription updates so that muted changes still leave
            // every current element hooked and every removed one unhooked.
            if(!IsActive) return;

            // For changes from the inner collection the sender passed on is the inner
            // ObservableCollection, not this wrapper; only FireCollectionChanged passes the
            // wrapper.
            CollectionChanged?.Invoke(sender, args);
        }

        public void FireCollectionChanged()
        {
            // Reset args have null OldItems and NewItems, so only the event-raising part of the
            // handler does anything, and IsActive still applies.
            ObservableCollectionOnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion

        #region VariableChanged Eventhandling

        private void OnObservableCollectionVariableChanged(object sender, PropertyChangedEventArgs args)
        {
            if(!IsActive) return;

            // Returns before building event args when nobody is listening.
            if (VariableChanged == null) return;

            // Elements of another type give a null ChangedVariable, but the event is still raised.
            var modifiedVariable = sender as DashboardVariableWithValueViewModel;

            // The action is always Reset, so listeners must read ChangedVariable to know which
            // element changed; the sender is the wrapper.
            VariableChanged(this, new NotifyCollectionChangedEventArgsWithModifiedVariable(NotifyCollectionChangedAction.Reset) { ChangedVariable = modifiedVariable});
        }

        #endregion

        #region Implementing ICollection

        //Nötig bei databinding und items.source mit der exception das args nicht supported wird
        public void Add(T item)
        {
            _observableCollection.Add(item);
        }

        public int Add(object value)
        {
            // Goes through Collection<T>'s IList.Add, which throws ArgumentException for a value
            // that is not a T.
            return ((IList)_observableCollection).Add(value);
        }

        public bool Contains(object value)
        {
            return ((IList)_observableCollection).Contains(value);
        }

        //Standart abstract
        public void Clear() 
        {
            // ObservableCollection.Clear raises a Reset with no OldItems, so the handler cannot
            // unhook the removed elements; they are unhooked here first.
            foreach (var item in _observableCollection)
                item.PropertyChanged -= OnObservableCollectionVariableChanged;
            _observableCollection.Clear();
        }

        public int IndexOf(object value)
        {
            return ((IList)_observableCollection).IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            // A value that is not a T throws InvalidCastException at the cast before the inner
            // collection is touched.
            _observableCollection.Insert(index, (T)value);
        }

        public void Remove(object value)
        {
            // Same cast as Insert: a value of another type throws instead of being looked up.
            _observableCollection.Remove((T)value);
        }

        public bool Contains(T item)
        {
            return _observableCollection.Contains(item);
        }

        //Standart abstract
        public void CopyTo(T[] array, int arrayIndex) 
        {
            _observableCollection.CopyTo(array, arrayIndex);
        }

        //Standart udate
        public bool Remove(T item)
        {
            return _observableCollection.Remove(item);
        }

        #endregion

        #region Implementing IEnumerable

        //Standart
        public IEnumerator<T> GetEnumerator()
        {
            return _observableCollection.GetEnumerator();
        }

        //Standart
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _observableCollection.GetEnumerator();
        }

        #endregion

        #region MyRegion

        public override int GetHashCode()
        {
            // ObservableCollection does not override GetHashCode, so this is the inner instance's
            // reference hash.
            return _observableCollection.GetHashCode();
        }

        #endregion

        #region Extensions

        public void AddRange(IEnumerable<T> items)
        {
            // Uses an extension from the Dashboard.Extensions namespace; whether the added items
            // get hooked depends on the CollectionChanged notifications it raises through the
            // handler.
            _observableCollection.AddRange(items);
        }

        public void RemoveAll(Func<T, bool> condition)
        {
            // Also an extension; removed items are unhooked only through the notifications it
            // raises.
            _observableCollection.RemoveAll(condition);
        }

        #endregion

        #region Von IList

        //Nötig bei databinding und items.source mit der exception das args nicht supported wird
        public int IndexOf(T item)
        {
            return _observableCollection.IndexOf(item);
        }

        //Nötig bei databinding und items.source mit der exception das args nicht supported wird
        public void Insert(int idx, T element)
        {
            _observableCollection.Insert(idx, element);
        }

        //Standart
        public void Move(int oldIndex, int newIndex)
        {
            // Move reports the same element as old and new, so the handler unhooks and rehooks it,
            // keeping one subscription.
            _observableCollection.Move(oldIndex, newIndex);
        }

        //Standart abstract
        public void RemoveAt(int index)
        {
            _observableCollection.RemoveAt(index);
        }

        //Standart abstract
        public T this[int idx] { get => _observableCollection[idx]; set => _observableCollection[idx] = value; }

        //Von IList
        object IList.this[int index]
        {
            get => _observableCollection[index];
            // Setting an index raises Replace: the displaced element is unhooked and the new one
            // hooked.
            set => _observableCollection[index] = (T)value;
        }

        #endregion

        #region Von ICollection

        /// <summary>
        /// Copies into an untyped array through the inner collection's ICollection implementation.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            ((ICollection)_observableCollection).CopyTo(array, index);
        }

        #endregion
    }
}
