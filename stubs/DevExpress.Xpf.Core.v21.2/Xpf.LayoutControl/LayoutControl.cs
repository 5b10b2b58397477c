// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the root group of a
// form layout. In customization mode the user rearranges the items; AvailableItems holds the items
// taken out of the layout (they are not shown). WriteToXML/ReadFromXML keep the order of the named
// items; Controller.Selection holds the items selected in customization mode.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutControl : LayoutGroup
    {
        public static readonly DependencyProperty IsCustomizationProperty = DependencyProperty.Register(
            nameof(IsCustomization), typeof(bool), typeof(LayoutControl), new PropertyMetadata(false));

        public bool IsCustomization
        {
            get { return (bool)GetValue(IsCustomizationProperty); }
            set { SetValue(IsCustomizationProperty, value); }
        }

        public ObservableCollection<FrameworkElement> AvailableItems { get; } = new ObservableCollection<FrameworkElement>();

        /// <summary>
        /// Whether the selected item is marked while not in customization mode.
        /// </summary>
        public bool ShowSelectedItem { get; set; } = true;

        public LayoutControlController Controller { get; } = new LayoutControlController();

        /// <summary>
        /// The text under which an item is listed while the layout is customized.
        /// </summary>
        public static readonly DependencyProperty CustomizationLabelProperty = DependencyProperty.RegisterAttached(
            "CustomizationLabel", typeof(object), typeof(LayoutControl), new PropertyMetadata(null));

        public static void SetCustomizationLabel(DependencyObject element, object value)
        {
            element.SetValue(CustomizationLabelProperty, value);
        }

        public static object GetCustomizationLabel(DependencyObject element)
        {
            return element.GetValue(CustomizationLabelProperty);
        }

        /// <summary>
        /// The first layout item (in the control or its groups) whose label is the title, or null.
        /// </summary>
        public LayoutItem LayoutItemFromTitle(string title)
        {
            return FindItem(this, item => Equals(item.Label, title));
        }

        /// <summary>
        /// Takes the layout item of the title (or name) out of the layout.
        /// </summary>
        public void ResetItem(string title)
        {
            LayoutItem item = FindItem(this, element => Equals(element.Label, title) || element.Name == title);
            (item?.Parent as Panel)?.Children.Remove(item);
        }

        private static LayoutItem FindItem(Panel panel, Func<LayoutItem, bool> match)
        {
            foreach (UIElement child in panel.Children)
            {
                if (child is LayoutItem item && match(item))
                    return item;
                if (child is Panel inner && FindItem(inner, match) is LayoutItem found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Writes the layout: the names of the named items in their order.
        /// </summary>
        public void WriteToXML(XmlWriter writer)
        {
            writer.WriteStartElement("LayoutControl");
            foreach (UIElement child in Children)
            {
                if (child is FrameworkElement element && !string.IsNullOrEmpty(element.Name))
                {
                    writer.WriteStartElement("Item");
                    writer.WriteAttributeString("Name", element.Name);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Puts the named items back into the order WriteToXML wrote; names the layout does not
        /// hold are skipped.
        /// </summary>
        public void ReadFromXML(XmlReader reader)
        {
            int index = 0;
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element || reader.Name != "Item")
                    continue;
                string name = reader.GetAttribute("Name");
                foreach (UIElement child in Children)
                {
                    if (child is FrameworkElement element && element.Name == name)
                    {
                        Children.Remove(child);
                        Children.Insert(Math.Min(index, Children.Count), child);
                        index++;
                        break;
                    }
                }
            }
        }
    }
}
