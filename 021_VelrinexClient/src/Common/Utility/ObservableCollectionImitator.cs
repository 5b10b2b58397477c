using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

#nullable enable


namespace Velrinex.Client.Common.Utility
{
    /// <summary>
    /// This class stores a collection of objects but triggers the ObservableCollection Events.<br/>
    /// This class is used to inject en existing collection (normal IList<>) into a ObservevableCollection <br/>
    /// according to the MVVM architecture (MVVM = ModelViewViewModel).<br/>
    /// <br/>
    /// The issue is that for example the enty framework uses an ordinary collection. Hence MVVM does not work with <br/>
    /// the data provided by entity - we could threw away entity completely and write our own ObservableCollection-stuff -<br/>
    /// or we could inject some code in the generated entity classes - OR - we write this class which uses an ordinary<br/>
    /// list as datastore an which triggers the ObservableCollection events whenever the collection changes. I know that <br/>
    /// this class does not contain all functionalities of the base class - currently I do not code an emulation of all <br/>
    /// ObservableCollection methods.
    /// </summary>
    public class ObservableCollectionImitator<T>
    {     

        /// <summary>
        /// Passed as the sender to every handler: the collection given to the constructor.
        /// </summary>
        private Object? _sender = null;
        public Object? Sender { 
            get
            { 
                return _sender;
            }
            private set
            {
                _sender = value;
            }
        }


        public event NotifyCollectionChangedEventHandler? CollectionChanged1;


        public event NotifyCollectionChangedEventHandler? CollectionChanged2;


        /// <summary>
        /// Starts false; the constructor turns it on, and a pause (WithPause) turns it off.
        /// </summary>
        private bool _isEnabled = false;

        public ObservableCollectionImitator(Object? sender)
        {
            Sender = sender;
            IsEnabled = true;
        }


        public bool IsEnabled
        { 
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }


        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // This repeats the public methods' checks, so every path into the handlers honours a
            // pause.
            if (!IsEnabled)
                return;

            // Copying the delegate to a local means a handler unsubscribing on another thread
            // cannot turn it null between the check and the call.
            NotifyCollectionChangedEventHandler? handler = CollectionChanged1;
            if (handler != null)
                handler(Sender, e);

            NotifyCollectionChangedEventHandler? secondHandler = CollectionChanged2;
            if (secondHandler == null)
                return;

            secondHandler(Sender, e);
        }


        public void ItemAdded(T item, int? index = null)
        {
            if (!IsEnabled)
                return;
            // Without an index the event reports position -1, meaning the position is unknown to
            // listeners.
            NotifyCollectionChangedEventArgs? neu = index == null ?
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item) :
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, (int)index);
            OnCollectionChanged(neu);
        }


        public void ItemsAdded(IList addedItems)
        {
            if (!IsEnabled)
                return;

            NotifyCollectionChangedEventArgs e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedItems);
            OnCollectionChanged(e);
        }



        public void ItemRemoved(T item, int? index = null)
        {
            if (!IsEnabled)
                return;
            NotifyCollectionChangedEventArgs? neu = index == null ?
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item) :
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, (int)index);
             OnCollectionChanged(neu);
        }



        public void ItemsRemoved(IList removedItems)
        {
            if (!IsEnabled)
                return;

            NotifyCollectionChangedEventArgs e = 
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItems);
            OnCollectionChanged(e);
        }


        public void ItemMoved(T item, int oldIndex, int newIndex)
        {
            if (!IsEnabled)
                return;
            // Listeners read oldIndex as the item's position before the move and newIndex as its
            // position after it.
            NotifyCollectionChangedEventArgs neu = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex);
            OnCollectionChanged(neu);
        }


        /// <summary>
        /// Same as Cleared: a Reset action tells listeners to rebuild their view from the whole
        /// list.
        /// </summary>
        public void Reset()
        {
            Cleared();
        }

        public void Cleared()
        {
            if (!IsEnabled)
                return;
            NotifyCollectionChangedEventArgs neu = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            OnCollectionChanged(neu);
        }



        public void ItemReplaced(T oldItem, T newItem, int? index = null)
        {
            if (!IsEnabled)
                return;
            // Both items must stand at the same position; the index, when given, is where the
            // replacement happened.
            NotifyCollectionChangedEventArgs neu = index is null?
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem):
            new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, (int)index);
            OnCollectionChanged(neu);
        }


        public void ItemsReplaced(IList oldItems, IList newItems, int? startingIndex = null)
        {
            if (!IsEnabled)
                return;
            NotifyCollectionChangedEventArgs neu = startingIndex is null ?
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems) :
            new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItems, oldItems, (int)startingIndex);
            OnCollectionChanged(neu);
        }

        /// <summary>
        /// avoids the event-triggering for the collections during updating the collection
        /// </summary>
        public IDisposable WithPause(bool isActive = true)
        {
            // Use the returned scope in a using block. Changes made while it is paused are never
            // reported afterwards, so listeners only learn of them through a later notification
            // such as Cleared. With isActive false the scope changes nothing.
            return new PauseScope(this, isActive);
        }




        /// <summary>
        /// disables the event triggering while the collection is updated
        /// </summary>
        private class PauseScope : IDisposable
        {
            ObservableCollectionImitator<T> _source;
            /// <summary>
            /// iff true we encode the trigger pausings, if false we use the previous value
            /// </summary>
            bool _pauseTriggering;
            /// <summary>
            /// the old value for IsEnabling (or not, if pauseTriggering == false)
            /// </summary>
            bool _oldIsEnablingValue;

            /// <summary>
            /// disables the event-triggering with help of the IsEnabled property
            /// </summary>
            /// <param name="observable"></param>
            /// <param name="pauseTriggering"></param>
            public PauseScope(ObservableCollectionImitator<T> observable, bool pauseTriggering = true)
            {
                _source = observable;
                _pauseTriggering = pauseTriggering;
                if (pauseTriggering)
                {
                   // Restoring this saved value, rather than setting true, keeps nested pauses
                   // correct: an inner scope disposing first leaves IsEnabled false until the
                   // outer scope ends.
                   _oldIsEnablingValue = _source.IsEnabled;
                   _source.IsEnabled = false;
                }
            }
            public void Dispose()
            {
                // Only a scope that actually paused restores the flag, so an inactive scope never
                // touches IsEnabled.
                if (_pauseTriggering)
                    _source.IsEnabled = _oldIsEnablingValue;
            }
        }



    }
}
