using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Helpers;
using System.Windows.Threading;
using Velrinex.Client.Common;
using Velrinex.Client.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using System.Windows.Interop;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, ISpinningWheelContainer
    {
        public bool RemoveElement(UIElement element, bool dontCloseTab = false, bool jumpToParentTab = false)
        {
            // Walks the logical Parent chain upward, starting above this desktop's own TabControl,
            // to the nearest enclosing TabControl. Every ancestor passed on the way must be a
            // FrameworkElement, or the cast inside the loop throws. If no such ancestor exists, p
            // ends as null.
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            // The tab operation receives this desktop as its first argument so it can act on this
            // desktop's element stack.
            return ((TabItem)p).RemoveElement(this, element, dontCloseTab, jumpToParentTab);
        }
        public async Task<bool> RemoveElementAsync(UIElement element, bool dontCloseTab = false, bool jumpToParentTab = false)
        {
            // Passing null as the replacement means nothing takes the removed element's place.
            // refreshNewElement is false because there is no new element to refresh.
            return await CloseElement(element, null, true, dontCloseTab, jumpToParentTab, false);
        }

        public void SwitchElementToPrevious(UIElement element)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).SwitchElementToPrevious(this, element);
        }
        public async Task<bool> SwitchElementToPreviousAsync(UIElement element)
        {
            // Unlike the synchronous overloads, the async ones look up the owning tab through
            // GetTabItemFromChildElement and return false when it finds none, rather than walking the parent
            // chain.
            var tab = BreadCrumb.GetTabItemFromChildElement(this);
            if (tab is null) return false;
            return await ((TabItem) tab).SwitchElementToPreviousAsync(this, element);
        }

        public void SwitchElements(UIElement element, UIElement newElement)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).SwitchElements(this, element, newElement);
        }

        public async Task<bool> SwitchElementsAsync(UIElement element, UIElement newElement)
        {
            var tab = BreadCrumb.GetTabItemFromChildElement(this);
            if (tab is null) return false;
            return await ((TabItem) tab).SwitchElementsAsync(this, element, newElement);
        }

        /// <summary>
        /// The same upward walk as the single-element overload. newElement is handed to the tab
        /// together with the element being removed.
        /// </summary>
        public bool RemoveElement(UIElement element, UIElement newElement, bool dontCloseTab = false, bool jumpToParentTab = false, bool refreshNewElement = true)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement) p).Parent;
            }

            return ((TabItem) p).RemoveElement(this, element, newElement, dontCloseTab, jumpToParentTab, refreshNewElement);
        }

        public async Task<bool> RemoveElementAsync(UIElement element, UIElement newElement, bool dontCloseTab = false, bool jumpToParentTab = false, bool refreshNewElement = true)
        {
            return await CloseElement(element, newElement, true, dontCloseTab, jumpToParentTab, refreshNewElement);
        }

        public bool AddElement(UIElement uiElement, bool activateElement, bool dontCloseTab, bool jumpToParent, bool refreshNewElement = true)
        {
            // Unlike the remove and switch methods, adding goes to the TabControl's currently
            // selected item, not to an enclosing tab found by walking parents. SelectedItem must
            // be set, or the call fails.
            var p = TabControl;

            return ((TabItem)p.SelectedItem).AddElement(this, uiElement, activateElement, dontCloseTab, jumpToParent, refreshNewElement);
        }

        public async Task<bool> AddElementAsync(UIElement element, bool activateElement, bool dontCloseTab, bool jumpToParent, bool refreshNewElement)
        {
            // Forwards to the overload that takes a second element, passing null for it.
            return await AddElementAsync(element, null, activateElement, dontCloseTab, jumpToParent, refreshNewElement);
        }

        public async Task<bool> AddElementAsync(UIElement uiElement, UIElement newElement, bool activateElement, bool dontCloseTab, bool jumpToParent, bool refreshNewElement)
        {
            // The target tab is resolved from this desktop, not from the selection. Returns false
            // when the desktop is not inside a tab.
            var tab = BreadCrumb.GetTabItemFromChildElement(this);
            if (tab is null) return false;
            return await ((TabItem) tab).AddElementAsync(this, uiElement, newElement, activateElement, dontCloseTab,
                jumpToParent, refreshNewElement);
        }

        public bool AddElement(UIElement uiElement, UIElement newElement, bool activateElement, bool dontCloseTab, bool jumpToParent, bool refreshNewElement)
        {
            // Like the other synchronous AddElement, this acts on the selected tab item.
            var p = TabControl;
            return ((TabItem) p.SelectedItem).AddElement(this, uiElement, newElement, activateElement, dontCloseTab, jumpToParent, refreshNewElement);
        }

        public void RefreshElement(UIElement element)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).RefreshElement(this, element);
        }
        public void SwapElements(UIElement element1,UIElement element2)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).SwapElements(this, element1, element2);
        }

        public void ActivateElement(UIElement element)
        {
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            ((TabItem)p).ActivateElement(this, element);
        }
    }
}
