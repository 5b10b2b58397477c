using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.PropertyGrid
{
    /// <summary>
    /// Picks an editor template by looking up each field's TemplateName as a resource key.
    /// </summary>
    public class DynamicallyAssignDataEditorsTemplateSelector : DataTemplateSelector
    {
        private readonly FrameworkElement container;

        public DynamicallyAssignDataEditorsTemplateSelector(FrameworkElement container)
        {
            this.container = container;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Item must be a FieldDescription, else the cast throws.
            var customPropertyItem = (FieldDescription)item;

            // Resources are searched from the stored element, not the container argument. A
            // missing key makes FindResource throw rather than fall back; only a non-DataTemplate
            // resource reaches the base selector.
            return (this.container.FindResource(customPropertyItem.TemplateName) as DataTemplate) ??
                base.SelectTemplate(item, container);
        }
    }
}
