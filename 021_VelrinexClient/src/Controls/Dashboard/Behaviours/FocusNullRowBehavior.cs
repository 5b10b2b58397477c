/*
 * Resets a DevExpress TableView's focused row handle to Int32.MinValue at several points: when the
 * view loads, when the grid's filter changes, when the grid gets a new items source, and when an
 * observable source raises Reset. The collection subscription follows the items source, so each
 * swap unhooks the old collection and hooks the new one. Detaching removes these handlers again.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Specialized;
using System.Windows;

namespace Velrinex.Client.Controls.Dashboard.Behaviours {

    public class FocusNullRowBehavior : Behavior<TableView> {

        protected override void OnAttached() {
            base.OnAttached();
            AssociatedObject.DataControl.ItemsSourceChanged += View_ItemsSourceChanged;
            AssociatedObject.Loaded += FocusNullRowBehavior_Loaded;
            AssociatedObject.DataControl.FilterChanged += FocusNullRowBehavior_FilterChanged;
        }

        private void FocusNullRowBehavior_Loaded(object sender, RoutedEventArgs e) {
            AssociatedObject.FocusedRowHandle = Int32.MinValue;
        }

        private void FocusNullRowBehavior_FilterChanged(object sender, RoutedEventArgs e) {
            AssociatedObject.FocusedRowHandle = Int32.MinValue;
        }

        /// <summary>
        /// Unsubscribes the same three handlers that OnAttached added; a collection hooked in
        /// View_ItemsSourceChanged is unhooked as well.
        /// </summary>
        protected override void OnDetaching() {
            // Removing a handler that was never added does nothing, so this step also covers a
            // source that was set before the behavior attached and was never hooked.
            var currentCollection = AssociatedObject.DataControl.ItemsSource as INotifyCollectionChanged;
            if(currentCollection != null) {
                currentCollection.CollectionChanged -= View_CollectionChanged;
            }
            AssociatedObject.Loaded -= FocusNullRowBehavior_Loaded;
            AssociatedObject.DataControl.FilterChanged -= FocusNullRowBehavior_FilterChanged;
            AssociatedObject.DataControl.ItemsSourceChanged -= View_ItemsSourceChanged;
            base.OnDetaching();
        }

        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Only Reset counts here, as raised for example by ObservableCollection.Clear().
            // Adding, removing, replacing or moving items leaves the focused row unchanged.
            if(e.Action == NotifyCollectionChangedAction.Reset) {
                AssociatedObject.FocusedRowHandle = Int32.MinValue;
            }
        }

        private void View_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e) {
            // The as casts yield null for sources that raise no collection events, such as arrays,
            // so those sources only reset focus when the source itself is swapped.
            var oldCollection = e.OldItemsSource as System.Collections.Specialized.INotifyCollectionChanged;
            var newCollection = e.NewItemsSource as System.Collections.Specialized.INotifyCollectionChanged;

            if(oldCollection != null) {
                oldCollection.CollectionChanged -= View_CollectionChanged;
            }

            if(newCollection != null) {
                newCollection.CollectionChanged += View_CollectionChanged;
            }

            AssociatedObject.FocusedRowHandle = Int32.MinValue;
        }
    }
}
