/*
 * A WPF list box that Lua scripts drive through the engine. Its items live in an observable
 * collection held in a dependency property, and the root grid's data context is set to this
 * element so the XAML can bind to it. Any change to the SelectedItem dependency property,
 * including one made through SelectItem, runs the property callback, which raises Selected.
 * AddEvent subscribes to that event so that the engine calls a named Lua function with the element
 * and the selected item's guid.
 */
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Lua.Controls
{
  /// <summary>
  /// Interaction logic for LuaListBox.xaml
  /// </summary>
  public partial class LuaListBox : UserInterfaceElement, IListBox
  {
    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs<ListBoxItem> e);
    public ListBoxItem SelectedItem
    {
      get { return (ListBoxItem)GetValue(SelectedItemProperty); }
      set { SetValue(SelectedItemProperty, value); }
    }
    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register("SelectedItem", typeof(ListBoxItem), typeof(LuaListBox), new PropertyMetadata((d, e) =>
        {
          // The pattern match ignores objects that are not a LuaListBox.
          if (d is LuaListBox v) v.SelectedItem_Changed(e);
        }));

    private void SelectedItem_Changed(DependencyPropertyChangedEventArgs c)
    {
      // Raises nothing when the old and new values are equal.
      if (!Equals(c.OldValue, c.NewValue))
        OnSelected(new SelectedItemChangedEventArgs<ListBoxItem>() { SelectedItem = SelectedItem });
    }

    private event SelectedItemChangedEventHandler selectedHandler;
    private ObservableCollection<ListBoxItem> ItemsSource
    {
      get { return (ObservableCollection<ListBoxItem>)GetValue(ItemsSourceProperty); }
      set { SetValue(ItemsSourceProperty, value); }
    }
    private static readonly DependencyProperty ItemsSourceProperty =
      DependencyProperty.Register("Items", typeof(ObservableCollection<ListBoxItem>), typeof(LuaListBox));

    public LuaListBox(ILuaEngine engine) : base(engine as Client.Windows.Controls.Lua.LuaEngine)
    {
      Height = 300;
      Width = 700;

      FontSize = 14;
      // The collection is created once and only changed in place, so anything bound to it sees
      // each Add, Remove and Clear.
      ItemsSource = new ObservableCollection<ListBoxItem>();

      InitializeComponent();
      // Lets bindings in the markup resolve against this element's own properties.
      GridRoot.DataContext = this;
    }

    /// <summary>
    /// Guids are not checked for uniqueness; if two items share a guid, SingleOrDefault in
    /// SelectItem throws InvalidOperationException.
    /// </summary>
    public void AddItem(string guid, string text)
    {
      var list = ItemsSource;

      var li = new ListBoxItem();
      li.Guid = guid;
      li.Title = text;

      list.Add(li);
    }

    public void Clear()
    {
      ItemsSource.Clear();
    }

    public ListBoxItem[] Items
    {
      get
      {
        // Returns a copy, so changes to the array do not reach the list.
        return ItemsSource.ToArray();
      }
    }

    public void RemoveItem(string guid)
    {
      // Removes only the first item with a matching guid, and does nothing when there is no match.
      if (ItemsSource.FirstOrDefault(li => li.Guid == guid) != null)
        ItemsSource.Remove(ItemsSource.FirstOrDefault(li => li.Guid == guid));
    }

    public void SelectItem(string guid)
    {
      // An unknown guid sets the selection to null, which clears it and raises Selected with a
      // null item.
      SelectedItem = ItemsSource.SingleOrDefault(item => item.Guid == guid);
    }


    public event SelectedItemChangedEventHandler Selected
    {
      add
      {
        SelectedItemChangedEventHandler handler;
        SelectedItemChangedEventHandler _event;
        // Retries if another thread replaced the delegate between the read and the swap, so
        // concurrent subscriptions are not lost.
        do
        {
          handler = selectedHandler;
          _event = (SelectedItemChangedEventHandler)Delegate.Combine(handler, value);
        } while (Interlocked.CompareExchange(ref selectedHandler, _event, handler) != handler);
      }
      remove
      {
        SelectedItemChangedEventHandler handler;
        SelectedItemChangedEventHandler _event;
        do
        {
          handler = selectedHandler;
          _event = (SelectedItemChangedEventHandler)Delegate.Remove(handler, value);
        } while (Interlocked.CompareExchange(ref selectedHandler, _event, handler) != handler);
      }
    }

    /// <summary>
    /// Does nothing when there are no subscribers.
    /// </summary>
    protected virtual void OnSelected(SelectedItemChangedEventArgs<ListBoxItem> e) => selectedHandler?.Invoke(this, e);

    public override void AddEvent(string eventName, string luaFunctionName)
    {
      // The name is compared without regard to case, and other names are ignored. Each call adds
      // one more handler, so registering twice calls the Lua function twice. A cleared selection
      // passes a null guid.
      if (eventName.ToLower() == "selected")
        Selected += (sender, args) => Engine.Call(luaFunctionName, this, args.SelectedItem?.Guid);
    }

    public override void Focus()
    {
      // Invoke blocks until the focus call has run at ContextIdle priority.
      Dispatcher.Invoke(() => ListBox.Focus(), priority: DispatcherPriority.ContextIdle);
    }

    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      if (propertyName == nameof(BackgroundColor))
      {
        // ListBox is null until InitializeComponent has run.
        if (ListBox != null) ListBox.Background = LuaColor.ToColor(BackgroundColor);
      }
      else if (propertyName == nameof(ForegroundColor))
      {
        if (ListBox != null) ListBox.Foreground = LuaColor.ToColor(ForegroundColor);
      }

      base.OnPropertyChanged(propertyName);
    }

    object IUserInterfaceElement.Tag
    {
      get { return Tag; }
      set { Tag = value; }
    }
  }
}
