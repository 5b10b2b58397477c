/*
 * Keeps a breadcrumb trail of tags. Adding tags to the observable list moves the selection to the
 * newest tag. Setting SelectedItem to any other tag raises SelectionChanged so listeners can
 * react. The property callback, the collection handler and the lock-free event accessors work
 * together, and a static switch can silence the event for every instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;

namespace Velrinex.Client.Windows.ControlsV2.BreadCrumb;

/// <summary>
///     Interaction logic for BreadCrumb.xaml
/// </summary>
public partial class BreadCrumb
{
    /// <summary>
    ///     Dependency Property
    /// </summary>
    public static readonly DependencyProperty SelectedItemProperty =
        DependencyProperty.Register("SelectedItem", typeof(TagViewModel), typeof(BreadCrumb), new PropertyMetadata(
            (d, e) =>
            {
                // FireSelectionChangedEvent is static, so turning it off mutes selection events on
                // every BreadCrumb.
                if (!FireSelectionChangedEvent) return;
                var control = d as BreadCrumb;
                control?.SelectLast();
            }
        ));
    /// <summary>
    ///     Dependency Property
    /// </summary>
    public static readonly DependencyProperty TagListProperty =
        DependencyProperty.Register("TagList", typeof(ObservableCollection<TagViewModel>), typeof(BreadCrumb),
            new PropertyMetadata(default(ObservableCollection<TagViewModel>)));

    public BreadCrumb()
    {
        TagList = new ObservableCollection<TagViewModel>();
        TagList.CollectionChanged += OnCollectionChanged;

        InitializeComponent();
        // Bindings inside GridRoot resolve against this control's own properties rather than an
        // inherited DataContext.
        GridRoot.DataContext = this;
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>
    ///     Whether the desktop shows its back and forward buttons beside the crumbs (VelrinexDesktop.xaml).
    /// </summary>
    public bool ShowNavigationButtons { get; set; }

    /// <summary>
    ///     Property
    /// </summary>
    public TagViewModel SelectedItem
    {
        get => (TagViewModel)GetValue(SelectedItemProperty);
        set
        {
            SetValue(SelectedItemProperty, value);
        }
    }

    /// <summary>
    ///     Property
    /// </summary>
    public ObservableCollection<TagViewModel> TagList
    {
        get => (ObservableCollection<TagViewModel>)GetValue(TagListProperty);
        private set => SetValue(TagListProperty, value);
    }

    /// <summary>
    ///     Event
    /// </summary>
    private SelectionChangedEventHandler eventHandlerSelected;

    public event SelectionChangedEventHandler SelectionChanged
    {
        add
        {
            SelectionChangedEventHandler eventHandler;
            SelectionChangedEventHandler listenerList;
            do
            {
                // Read the current delegate, build the combined list, and retry if another thread
                // swapped the field in between, so no subscriber is lost.
                eventHandler = eventHandlerSelected;
                listenerList = (SelectionChangedEventHandler)Delegate.Combine(eventHandler, value);
            } while (Interlocked.CompareExchange(ref eventHandlerSelected, listenerList, eventHandler) != eventHandler);
        }
        remove
        {
            SelectionChangedEventHandler eventHandler;
            SelectionChangedEventHandler listenerList;
            do
            {
                // This is the same retry loop as add, and removing an absent handler leaves the
                // list unchanged.
                eventHandler = eventHandlerSelected;
                listenerList = (SelectionChangedEventHandler)Delegate.Remove(eventHandler, value);
            } while (Interlocked.CompareExchange(ref eventHandlerSelected, listenerList, eventHandler) != eventHandler);
        }
    }

    /// <summary>
    ///     Property
    /// </summary>
    public static bool FireSelectionChangedEvent { get; set; } = true;

    protected virtual void OnSelected(SelectionChangedEventArgs e)
    {
        // Swapping in null only when the field is already null makes this an atomic read of the
        // current handlers.
        var handler = Interlocked.CompareExchange(ref eventHandlerSelected, null, null);
        handler?.Invoke(this, e);
    }

    private void SelectLast()
    {
        // With tags A, B, C, selecting B raises the event carrying B, while selecting C raises
        // nothing; an empty list raises nothing either.
        if (TagList != null)
            if (TagList.Count > 0)
                if (TagList.Last() != SelectedItem)
                {
                    var controlEvent = new SelectionChangedEventArgs();
                    controlEvent.SelectedItem = SelectedItem;
                    OnSelected(controlEvent);
                }
    }

    /// <summary>
    ///     Event
    /// </summary>
    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // IsFirstItem is set only when the list holds exactly one tag.
        if (TagList.Count == 1)
        {
            TagList[0].IsFirstItem = true;
        }

        if (TagList.Any())
        {
            // This re-enters the property callback, but SelectLast finds the last tag selected and
            // stays silent. An emptied list keeps the old SelectedItem.
            SelectedItem = TagList[TagList.Count - 1];
        }
    }
}
