/*
 * Lets a Selector choose an item when the left mouse button is released rather than pressed,
 * through the attached bool SelectItemOnMouseUp. Setting it true hooks two handlers on the
 * selector. The preview-down handler marks left presses handled, so later handlers on the route do
 * not act on the press. The mouse-up handler finds the item container under the pointer and sets
 * SelectedIndex from it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Velrinex.Client.Windows.ControlsV2.BreadCrumb
{
   

    public abstract class BreadCrumbSelectorBehavior
    {
        public static readonly DependencyProperty SelectItemOnMouseUpProperty = DependencyProperty.RegisterAttached(
          "SelectItemOnMouseUp",
          typeof(bool),
          typeof(BreadCrumbSelectorBehavior),
          new PropertyMetadata(false, OnSelectItemOnMouseUpChanged));

        public static void SetSelectItemOnMouseUp(DependencyObject element, bool value)
        {
            element.SetValue(SelectItemOnMouseUpProperty, value);
        }

        public static bool GetSelectItemOnMouseUp(DependencyObject element)
        {
            return (bool)element.GetValue(SelectItemOnMouseUpProperty);
        }

        private static void OnSelectItemOnMouseUpChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            // Only Selector targets are wired; on any other element the property is stored but has
            // no effect.
            var uie = d as Selector;

            if (uie == null)
                return;


           
                // Handlers are always removed first, so setting true twice never subscribes twice,
                // and setting false leaves them detached.
                uie.PreviewMouseLeftButtonDown -= OnItemPreviewMouseLeftButtonDown;
                uie.MouseLeftButtonUp -= OnItemMouseLeftButtonUp;
           

            if ((bool)e.NewValue)
            {
                uie.PreviewMouseLeftButtonDown += OnItemPreviewMouseLeftButtonDown;
                uie.MouseLeftButtonUp += OnItemMouseLeftButtonUp;
            }
           
    
        }

        /// <summary>
        /// Only left presses are marked handled; other buttons pass through unchanged.
        /// </summary>
        private static void OnItemPreviewMouseLeftButtonDown(object sender, object e)
        {
            ((MouseButtonEventArgs)e).Handled = ((MouseButtonEventArgs)e).ChangedButton == MouseButton.Left;
        }

        private static void OnItemMouseLeftButtonUp(object sender, object e)
        {
            var selector = (Selector)sender;

            if (((MouseButtonEventArgs)e).ChangedButton == MouseButton.Left &&
                ((MouseButtonEventArgs)e).OriginalSource is Visual originalSource)
            {
                // Walks up from the clicked visual to the item container holding it; this is null
                // when the click hit no item, such as empty space, and then nothing changes.
                DependencyObject container = ItemsControl.ContainerFromElement(selector, originalSource);

                if (container != null)
                {
                    // A container that this selector did not generate gives -1, and the selection
                    // stays as it was.
                    int index = selector.ItemContainerGenerator.IndexFromContainer(container);

                    if (index >= 0)
                    {                                              
                        selector.SelectedIndex = index;                       
                    }
                }
            }
        }




    }
}
