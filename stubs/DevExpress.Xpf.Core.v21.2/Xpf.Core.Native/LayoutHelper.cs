// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the tree helper that
// the callers use to find the element of a given type that holds another one.
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>
        /// The element itself when it is a T, else its nearest ancestor that is one (visual parents,
        /// or logical ones where an element has no visual parent); null when there is none.
        /// </summary>
        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            DependencyObject current = child;
            while (current != null)
            {
                if (current is T found)
                    return found;
                current = GetParent(current);
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            DependencyObject parent = null;
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
                parent = VisualTreeHelper.GetParent(element);
            return parent ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
