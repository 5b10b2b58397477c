/*
 * Keeps items in an inner list and exposes them through the generic and non-generic list
 * interfaces, so it can be bound like an observable collection. Every mutation goes through a
 * protected virtual Impl method that changes the inner list first. The Impl method then moves item
 * PropertyChanged subscriptions when ObserveItems is on. Last, it reports the change to a lazily
 * created ObservableCollectionImitator, which owns the CollectionChanged subscribers and the pause
 * scopes. Property changes on observed items are re-raised as this list's PropertyChanged, with
 * the item still as sender.
 */
namespace Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus;

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

using Utils;
using Utility;

public class ObservableList<T> : INotifyPropertyChanged, INotifyCollectionChanged, IList<T>, IList, IReadOnlyList<T>
{
    private bool _observeItems;
    private ObservableCollectionImitator<T>? _observableCollectionImitator;

    /// <summary>
    /// Backing store for every read and write; the sequence constructor replaces this initial empty
    /// list.
    /// </summary>
    protected List<T> Items { get; } = new();

    public ObservableList()
    {
        NeverUseNccaReset = true;
    }

    public ObservableList(IEnumerable<T> items)
    {
        NeverUseNccaReset = true;
        // Copies the sequence, so later changes to the caller's collection do not show here; a
        // null sequence gives an empty list. Items added here are not subscribed, but ObserveItems
        // starts false.
        Items = items?.ToList() ?? new List<T>();
    }

    /// <summary>
    /// When true, which both constructors set, Clear removes items through RemoveAll and raises one
    /// removal event instead of a reset.
    /// </summary>
    public bool NeverUseNccaReset { get; set; }

    public bool ObserveItems
    {
        get
        {
            return _observeItems;
        }

        set
        {
            if (_observeItems == value)
                return;

            // The flag is stored before the loop, so later add and remove calls already follow the
            // new state.
            _observeItems = value;

            if (_observeItems)
                Items.ForEach(SubscribeItem);
            else
                Items.ForEach(UnsubscribeItem);
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs args)
    {
        // Reaching the else branch means an item still has this handler attached after observation
        // was turned off.
        if (ObserveItems)
            PropertyChanged?.Invoke(sender, args);
        else
            this.NotifyWarning("Should never end here!".WithData(new { sender, args.PropertyName }));
    }

    private void SubscribeItemIfObserved(T item)
    {
        if (ObserveItems)
            SubscribeItem(item);
    }

    /// <summary>
    /// Items without INotifyPropertyChanged, including null values, only produce a warning.
    /// </summary>
    private void SubscribeItem(T item)
    {
        if (item is INotifyPropertyChanged notify)
            notify.PropertyChanged += OnItemPropertyChanged;
        else
            this.NotifyWarning($"Item <{item?.GetType().ToString()}> does not support <{nameof(INotifyPropertyChanged)}>");
    }

    private void UnsubscribeItemIfObserved(T item)
    {
        if (ObserveItems)
            UnsubscribeItem(item);
    }

    private void UnsubscribeItem(T item)
    {
        if (item is INotifyPropertyChanged notify)
            notify.PropertyChanged -= OnItemPropertyChanged;
        else
            this.NotifyWarning($"Item <{item?.GetType().ToString()}> does not support <{nameof(INotifyPropertyChanged)}>");
    }

    public event NotifyCollectionChangedEventHandler? CollectionChanged
    {
        add
        {
            // Subscribing creates the imitator if needed; handlers live on it, not on this class.
            ObservableCollectionImitator.CollectionChanged1 += value;
        }
        remove
        {
            ObservableCollectionImitator.CollectionChanged1 -= value;
        }
    }

    /// <summary>
    /// Created on first use and bound to this list; every later notification goes to the same
    /// instance.
    /// </summary>
    public ObservableCollectionImitator<T> ObservableCollectionImitator => _observableCollectionImitator ?? (_observableCollectionImitator = new ObservableCollectionImitator<T>(this));

    public IDisposable WithPause(bool isActive = true)
    {
        return ObservableCollectionImitator.WithPause(isActive);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        Items.CopyTo(array, arrayIndex);
    }

    public void CopyTo(Array array, int index)
    {
        ((ICollection)Items).CopyTo(array, index);
    }

    public bool Contains(T value)
    {
        return Items.Contains(value);
    }

    public int IndexOf(T value)
    {
        return Items.IndexOf(value);
    }

    public T this[int index]
    {
        get => Items[index];
        // Assignment raises a replace event and updates item subscriptions, like Replace.
        set => SetItem(index, value);
    }

    private void SetItem(int index, T value)
    {
        var oldItem = Items[index];
        Items[index] = value;
        // Unsubscribe comes before subscribe, so assigning an item to its own slot leaves exactly
        // one handler attached.
        UnsubscribeItemIfObserved(oldItem);
        SubscribeItemIfObserved(value);
        ObservableCollectionImitator.ItemReplaced(oldItem, value, index);
    }

    public int Count => Items.Count;

    public bool IsReadOnly => ((IList)Items).IsReadOnly;

    public bool IsFixedSize => ((IList)Items).IsFixedSize;

    public object SyncRoot => ((ICollection)Items).SyncRoot;

    public bool IsSynchronized => ((ICollection)Items).IsSynchronized;

    IEnumerator IEnumerable.GetEnumerator()
    {
        return Items.GetEnumerator();
    }

    public IEnumerator<T> GetEnumerator()
    {
        return Items.GetEnumerator();
    }

    bool IList.Contains(object? value)
    {
        return Items.Contains((T)value!);
    }

    int IList.IndexOf(object? value)
    {
        return Items.IndexOf((T)value!);
    }

    object IList.this[int index]
    {
        get => Items[index];
        // Same as the typed indexer: raises a replace event and updates subscriptions.
        set => SetItem(index, (T)value);
    }

    public int FindIndex(Predicate<T> match)
    {
        return Items.FindIndex(match);
    }

    public int FindIndex(int startIndex, Predicate<T> match)
    {
        return Items.FindIndex(startIndex, match);
    }
    public int FindIndex(int startIndex, int count, Predicate<T> match)
    {
        return Items.FindIndex(startIndex, count, match);
    }

    int IList.Add(object? value)
    {
        return AddImpl((T)value);
    }

    void ICollection<T>.Add(T value)
    {
        AddImpl(value);
    }

    public int Add(T value)
    {
        return AddImpl(value);
    }

    void IList.Insert(int index, object? value)
    {
        InsertImpl(index, (T)value);
    }

    public void Insert(int index, T value)
    {
        InsertImpl(index, value);
    }

    void IList.Remove(object? value)
    {
        RemoveImpl((T)value);
    }

    public bool Remove(T value)
    {
        return RemoveImpl(value);
    }

    void IList.RemoveAt(int index)
    {
        RemoveAtImpl(index);
    }

    public void RemoveAt(int index)
    {
        RemoveAtImpl(index);
    }

    public void Clear()
    {
        ClearImpl();
    }

    protected virtual int AddImpl(T item)
    {
        // The non-generic Add returns the new position, which is always Count - 1 after appending.
        var index = ((IList)Items).Add(item);
        SubscribeItemIfObserved(item);
        ObservableCollectionImitator.ItemAdded(item, index);
        return index;
    }

    public void AddAll(IEnumerable<T> items)
    {
        AddAllImpl(items);
    }

    protected virtual void AddAllImpl(IEnumerable<T> items)
    {
        // Takes a snapshot first, so passing this list itself does not change the list being
        // enumerated. Each item raises its own add event at its final index; for example, adding
        // two items to a list of three reports indexes 3 and 4.
        var copy = items.ToList();
        foreach (var item in copy)
        {
            Items.Add(item);
            SubscribeItemIfObserved(item);
            ObservableCollectionImitator.ItemAdded(item, Items.Count - 1);
        }
    }

    protected virtual void InsertImpl(int index, T item)
    {
        Items.Insert(index, item);
        SubscribeItemIfObserved(item);
        ObservableCollectionImitator.ItemAdded(item, index);
    }

    public void RemoveAll(IEnumerable<T> items)
    {
        RemoveAllImpl(items);
    }

    protected virtual void RemoveAllImpl(IEnumerable<T> items)
    {
        var copy = new List<T>();
        // Each input value removes only its first match. Values not found are skipped, so a value
        // listed twice removes two copies if two exist.
        foreach (var item in items)
            if (Items.Remove(item))
                copy.Add(item);
        copy.ForEach(UnsubscribeItemIfObserved);
        // One event reports every removed item together and carries no positions; an empty input
        // still calls ItemsRemoved with an empty list.
        ObservableCollectionImitator.ItemsRemoved(copy);
    }

    protected virtual bool RemoveImpl(T item)
    {
        var index = Items.IndexOf(item);
        // A missing item gives index -1, which RemoveAtImpl turns into false.
        return RemoveAtImpl(index);
    }

    protected virtual bool RemoveAtImpl(int index)
    {
        // Indexes out of range return false instead of throwing; with three items, index 3 or -1
        // changes nothing.
        if (index < 0)
            return false;

        if (index >= Items.Count)
            return false;

        var item = Items[index];
        Items.RemoveAt(index);
        UnsubscribeItemIfObserved(item);
        ObservableCollectionImitator.ItemRemoved(item, index);

        return true;
    }

    protected virtual void ClearImpl()
    {
        if (NeverUseNccaReset)
        {
            // Passes a copy, because RemoveAllImpl enumerates its argument while removing from
            // Items.
            RemoveAll(Items.ToList());
        }
        else
        {
            Items.ForEach(UnsubscribeItemIfObserved);
            Items.Clear();
            ObservableCollectionImitator.Cleared();
        }
    }

    public int Replace(T oldItem, T newItem)
    {
        return ReplaceImpl(oldItem, newItem);
    }

    protected virtual int ReplaceImpl(T oldItem, T newItem)
    {
        // Only the first occurrence is replaced: with [a, b, a], Replace(a, c) gives [c, b, a] and
        // returns 0.
        var index = Items.IndexOf(oldItem);
        if (index < 0)
            return -1;

        Items[index] = newItem;
        // Subscribing before unsubscribing still leaves one handler when oldItem and newItem are
        // the same object.
        SubscribeItemIfObserved(newItem);
        UnsubscribeItemIfObserved(oldItem);
        ObservableCollectionImitator.ItemReplaced(oldItem, newItem, index);

        return index;
    }
}
