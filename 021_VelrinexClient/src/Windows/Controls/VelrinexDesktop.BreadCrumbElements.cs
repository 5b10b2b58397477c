using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using BreadCrumbControl = Velrinex.Client.Windows.ControlsV2.BreadCrumb.BreadCrumb;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The element steps the desktop hands to its bread crumb (CreateNewElement, SetActiveElement,
    /// SetHeader, GetTabItemFromChildElement, GetHeaderPanelFromHierarchy). The bread crumb of part
    /// 030 only holds the tags; each step finds the desktop that holds the crumb and does the work on
    /// the desktop's elements (GridDesktop, the element map and the back/forward list).
    /// </summary>
    public static class BreadCrumbDesktopElements
    {
        /// <summary>
        /// Adds the element as a new view above the current one, with a tag named by the header, and
        /// shows it.
        /// </summary>
        public static Task CreateNewElement(this BreadCrumbControl breadCrumb, UIElement element, string header, object elementObject, bool cacheActiveElement = true)
        {
            VelrinexDesktop desktop = FindDesktop(breadCrumb);
            return desktop == null ? Task.CompletedTask : desktop.AddNewElementAsync(element, header, elementObject, cacheActiveElement);
        }

        /// <summary>
        /// Leaves uiElement for newElement: shows newElement (a null one changes nothing) and brings
        /// the desktop's state in line with it.
        /// </summary>
        public static Task SetActiveElement(this BreadCrumbControl breadCrumb, UIElement uiElement, UIElement newElement, bool reloadFilters = true, bool refreshNewElement = false)
        {
            VelrinexDesktop desktop = FindDesktop(breadCrumb);
            return desktop == null ? Task.CompletedTask : desktop.ChangeActiveElementAsync(uiElement, newElement, reloadFilters, refreshNewElement);
        }

        /// <summary>
        /// Names the current view: the last tag gets the header, or the first tag is added with it.
        /// </summary>
        public static void SetHeader(this BreadCrumbControl breadCrumb, string header)
        {
            if (breadCrumb.TagList.Count == 0)
                breadCrumb.TagList.Add(new TagViewModel { Identifier = 0, Caption = header });
            else
                breadCrumb.TagList[breadCrumb.TagList.Count - 1].Caption = header;
        }

        /// <summary>
        /// The tab item that hosts the element; null when the element sits in no tab.
        /// </summary>
        public static TabItem GetTabItemFromChildElement(this BreadCrumbControl breadCrumb, UIElement element)
        {
            return FindParent<TabItem>(element);
        }

        /// <summary>
        /// The tab item (header panel) of the view the element was opened from: the parent chain the
        /// desktop keeps is followed to its first element, and that element's tab is returned.
        /// </summary>
        public static object GetHeaderPanelFromHierarchy(this BreadCrumbControl breadCrumb, UIElement element)
        {
            VelrinexDesktop desktop = FindDesktop(breadCrumb);
            UIElement root = element;
            DesktopElement desktopElement = desktop?.GetDesktopElement(root);
            // The chain ends at an element without a parent or one the desktop does not know.
            while (desktopElement?.ParentElement != null && desktopElement.ParentElement != root)
            {
                root = desktopElement.ParentElement;
                desktopElement = desktop.GetDesktopElement(root);
            }

            return FindParent<TabItem>(root);
        }

        private static VelrinexDesktop FindDesktop(DependencyObject element) => FindParent<VelrinexDesktop>(element);

        private static T FindParent<T>(DependencyObject element) where T : DependencyObject
        {
            DependencyObject current = element;
            while (current != null)
            {
                current = current is Visual || current is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current)
                    : LogicalTreeHelper.GetParent(current);
                if (current is T found)
                    return found;
            }

            return null;
        }
    }

    public partial class VelrinexDesktop : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property the desktop reports on changes (MainContent).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Set by ShowElementAsync when a shown view other than a list or pivot grid brought
        /// variables along that it cannot take; cleared when the next view is shown.
        /// </summary>
        private bool DashboardVariablesPending;

        /// <summary>
        /// The depth of the navigation shown in the bread crumb: the app link navigator counts it up
        /// with every link level it adds and sets it back when it goes back to a level; stepping back
        /// one view counts it down.
        /// </summary>
        public int AppLinkLevel { get; set; }

        /// <summary>
        /// Switched off by the app link navigator while it removes the levels after the one selected,
        /// and on again after.
        /// </summary>
        public static bool IsRefreshEnabled { get; set; } = true;

        /// <summary>
        /// Registers the element with the view shown now as its parent, puts it on the desktop's
        /// grid and shows it (ShowElementAsync pushes it onto the element list, AddTab), then adds
        /// its tag to the bread crumb at the new history position.
        /// </summary>
        internal async Task AddNewElementAsync(UIElement element, string header, object elementObject, bool cacheActiveElement)
        {
            if (element == null)
                return;

            if (GetDesktopElement(element) == null)
                RegisterElement(element, new DesktopElement(element, MainContent, header, elementObject));

            if (!GridDesktop.Children.Contains(element))
                GridDesktop.Children.Add(element);

            await ShowElementAsync(element, true, cacheActiveElement);

            BreadCrumb.TagList.Add(new TagViewModel { Identifier = _backAndForwardIndex, Caption = header });
        }

        /// <summary>
        /// A view of the desktop asks to be taken down (a detail view's CloseThis, a list closing):
        /// the view is closed and the desktop goes back to the view it was opened from. A sender
        /// that is not one of the desktop's views changes nothing.
        /// </summary>
        private async void HandleUnloadAsync(object sender, EventArgs e)
        {
            if (sender is UIElement element && GetDesktopElement(element) != null)
                await CloseElement(element);
        }

        /// <summary>
        /// Runs the work under the desktop's lock: with the spinning wheel, the wheel is the lock and a
        /// call made while it is up is dropped; without it, the work runs only while no load holds the
        /// desktop's load lock, with the applications of the button bar disabled meanwhile.
        /// </summary>
        private Task CallWithLockIfFree(Func<Task> funcDoWhenUnlocked, bool showSpinningWheel)
        {
            return showSpinningWheel
                ? CallWithLockIfFree(this, funcDoWhenUnlocked)
                : CallWithLockIfFree(this, funcDoWhenUnlocked, () => { });
        }

        /// <summary>
        /// Shows newElement in place of uiElement and syncs the desktop to it (OpenNewWindow).
        /// </summary>
        internal async Task ChangeActiveElementAsync(UIElement uiElement, UIElement newElement, bool reloadFilters, bool refreshNewElement)
        {
            if (newElement == null)
                return;

            await ShowElementAsync(newElement, false, false);
            await OpenNewWindow(uiElement, newElement, refreshNewElement, reloadFilters);
        }
    }
}
