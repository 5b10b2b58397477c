/*
 * Shows and removes desktop elements, using elementMap to link each element to a disposable entry.
 * ActivateElementAsync makes an element visible and adds it to GridDesktop at most once.
 * DetachAllElements passes every elementMap key except DesktopMenu instances to RemoveElement,
 * which takes the element out of both collections and the map and disposes it and its entry.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using Client.Controls.Dashboard.Interfaces;

    public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, IParent, System.IDisposable,
        Velrinex.Client.Windows.Basics.ISpinningWheelContainer
    {

        /// <summary>
        /// Reads and writes isRefreshing directly.
        /// </summary>
        public bool DontRefreshVariables
        {
            get { return isRefreshing; }
            set { isRefreshing = value; }
        }

        private async System.Threading.Tasks.Task ActivateElementAsync(System.Windows.UIElement element, bool bPushBackward,
            bool cacheActiveElement = true)
        {
            if (cacheActiveElement != false)
            {
                var act = System.Windows.Input.FocusManager.GetFocusedElement(DesktopMenu) as System.Windows.UIElement;
                if (act != null)
                {
                    if (elementMap.ContainsKey(act))
                    {
                        // Focus is cleared only when the focused element maps to a DesktopGroup;
                        // any other focused element keeps focus.
                        if (elementMap[act] is DesktopGroup)
                            System.Windows.Input.FocusManager.SetFocusedElement(DesktopMenu, null);
                    }
                }
            }

            // Returns control to the caller before the null check, so the element is shown in a
            // later continuation.
            await Task.Yield();

            if (element == null)
                return;
           
            element.Visibility = System.Windows.Visibility.Visible;
            // An element already in the grid is only made visible, since adding a child that
            // already has a parent throws in WPF.
            if (GridDesktop.Children.IndexOf(element) >= 0)
            {
                return;
            }

            GridDesktop.Children.Add(
                element);
        }

        private void DetachAllElements()
        {
            // ToList takes a snapshot because RemoveElement deletes entries from elementMap during
            // the loop.
            var list = elementMap.Keys.Where(n => !(n is DesktopMenu)).ToList();
            foreach (var s in list)
            {
                RemoveElement(s);
            }
        }

        private void RemoveElement(System.Windows.UIElement a)
        {
            GridDesktop.Children.Remove(a);
            ExtraElements.Remove(a);
            (a as System.IDisposable)?.Dispose();
            // Disposal runs before the mapped entry is closed, and the map entry is removed last
            // because its Dispose is reached through it; a key missing from elementMap throws here after
            // the element has already left both collections.
            elementMap[a].Dispose();
            elementMap.Remove(a);
        }
    }
}
