using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.ViewModels;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {
        public bool UnderLoading => loadingCount > 0;

        public VelrinexButtonBar ButtonBar => ButtonBarStatic;


        #region Extensions

        /// <summary>
        ///     Handles the CollectionChanged event of the DesktopExtensions control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnDesktopExtensionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add, Reset and Remove are handled; Replace and Move change no buttons. Buttons
            // are keyed by Name, so one name maps to at most one button.
            if (e.Action == NotifyCollectionChangedAction.Add)
                foreach (DesktopExtensionViewModel item in e.NewItems)
                {
                    // A Name that already has a button is skipped, so a duplicate Add creates
                    // no second button.
                    if (StackPanelMethods.Children.OfType<VelrinexCommand>().Any(x => x.MethodName == item.Name))
                        continue;

                    var toAdd = new VelrinexCommand();
                    toAdd.MethodName = item.Name;
                    toAdd.Margin = new Thickness(0d, 0d, (double)ExtensionButtonSpacing, 0d);
                    toAdd.Content = item.IconImage;
                    toAdd.ToolTip = item.Tooltip;
                    toAdd.Type = CommandType.LuaExtension;
                    toAdd.Background = item.PathColor;
                    toAdd.BorderBrush = item.PathColor;
                    toAdd.Opacity = item.IsEnabled ? 1d : 0.5;
                    // The view model is kept in Tag so the button can be traced back to its
                    // extension.
                    toAdd.Tag = item;
                    toAdd.Visibility = Visibility.Visible;
                    // The handler captures the item and reads Name when clicked, so a rename
                    // through RefreshExtension is still seen.
                    toAdd.Click += delegate { DoAction(item.Name); };

                    StackPanelMethods.Children.Add(toAdd);

                    var contextMenu = toAdd;
                    var contextItem = new ContextMenu();
                    contextItem.PlacementTarget = toAdd;
                    contextMenu.ContextMenu = contextItem;

                    var removeItem = new MenuItem();
                    removeItem.Header = "";
                    removeItem.Click += delegate { RemoveExtension(item); };
                    toAdd.ContextMenu.Items.Add(removeItem);
                }

            // Reset removes only LuaExtension buttons; other VelrinexCommand children of the panel
            // stay.
            if (e.Action == NotifyCollectionChangedAction.Reset)
                foreach (var toRemove in StackPanelMethods.Children.OfType<VelrinexCommand>()
                             .Where(x => x.Type == CommandType.LuaExtension).ToList())
                    StackPanelMethods.Children.Remove(toRemove);

            if (e.Action == NotifyCollectionChangedAction.Remove)
                foreach (DesktopExtensionViewModel item in e.OldItems)
                {
                    // SingleOrDefault throws if two buttons share the Name; the duplicate
                    // check on Add keeps that from happening for buttons added here.
                    var toRemove = StackPanelMethods.Children.OfType<VelrinexCommand>()
                        .SingleOrDefault(x => x.MethodName == item.Name);
                    if (toRemove != null) StackPanelMethods.Children.Remove(toRemove);
                }
        }

        #endregion

        /// <summary>
        /// Matches by reference, so it only updates the instance already in DesktopExtensions. The
        /// copies are then from the object onto itself, and the button is re-bound to its current
        /// values.
        /// </summary>
        public void RefreshExtension(DesktopExtensionViewModel desktopExtensionModel)
        {
            foreach (var extension in DesktopExtensions.Where(extension => extension == desktopExtensionModel))
            {
                extension.Script = desktopExtensionModel.Script;
                extension.Name = desktopExtensionModel.Name;
                extension.LocalName = desktopExtensionModel.LocalName;
                extension.Design.IconData = desktopExtensionModel.Design.IconData;

                // The button is found by the updated Name, so a button still carrying an
                // older name is not found and is skipped.
                var toAdd = StackPanelMethods.Children.OfType<VelrinexCommand>()
                    .SingleOrDefault(x => x.MethodName == extension.Name);
                if (toAdd == null) continue;

                // Old click handlers are cleared before one is added, so a refresh does not make a
                // click run DoAction more than once.
                toAdd.ClearClickHandlers();
                toAdd.Click += delegate { DoAction(extension.Name); };
                toAdd.MethodName = extension.Name;
                toAdd.Content = extension.IconImage;
                toAdd.Background = extension.PathColor;
                toAdd.BorderBrush = extension.PathColor;
            }
        }

        /// <summary>
        /// Uses a lock-free compare-and-swap so plugins can subscribe from any thread without
        /// losing a concurrent change.
        /// </summary>
        [UsedByPlugins]
        public event RoutedEventHandler ShowTabLoading
        {
            add
            {
                var current = loadedHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    var combined = (RoutedEventHandler)Delegate.Combine(previous, value);
                    // If another thread changed the field after it was read, the exchange fails
                    // and the loop retries on the newer delegate.
                    current = Interlocked.CompareExchange(ref loadedHandler, combined, previous);
                } while (!ReferenceEquals(current, previous));
            }
            remove
            {
                var current = loadedHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    // Removing a handler that was never added leaves the delegate unchanged, and
                    // the loop still ends.
                    var reduced = (RoutedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref loadedHandler, reduced, previous);
                } while (!ReferenceEquals(current, previous));
            }
        }

        [UsedByPlugins]
        public event RoutedEventHandler HideTabLoading
        {
            add
            {
                var current = hideTabLoadingHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    var combined = (RoutedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref hideTabLoadingHandler, combined, previous);
                } while (!ReferenceEquals(current, previous));
            }
            remove
            {
                var current = hideTabLoadingHandler;
                RoutedEventHandler previous;
                do
                {
                    previous = current;
                    var reduced = (RoutedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref hideTabLoadingHandler, reduced, previous);
                } while (!ReferenceEquals(current, previous));
            }
        }
    }
}
