using System;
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
        /// Rewinds the desktop's history to the element: the views and tags after it are dropped and
        /// the element is the current position again (a view the desktop does not hold changes
        /// nothing).
        /// </summary>
        public static void SetBreadCrumbToObject(this BreadCrumbControl breadCrumb, UIElement element)
        {
            FindDesktop(breadCrumb)?.RewindHistoryTo(element);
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

    public partial class VelrinexDesktop
    {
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
        /// Drops the views after the element from the history and their tags from the bread crumb
        /// (the tags stand at the same positions as the views), and makes the element's position
        /// the current one.
        /// </summary>
        internal void RewindHistoryTo(UIElement element)
        {
            int index = ExtraElements.IndexOf(element);
            if (index < 0)
                return;

            TrimElements(index + 1);
            while (BreadCrumb.TagList.Count > index + 1)
                BreadCrumb.TagList.RemoveAt(BreadCrumb.TagList.Count - 1);
            _backAndForwardIndex = index;
        }

        /// <summary>
        /// After an object was attached in the view shown, the desktop goes back one level: the
        /// history is rewound to the view before it, which is shown again and reads its record
        /// again. With no level before it nothing changes.
        /// </summary>
        private async Task BreadCrumbGoBackOneLevelAfterAttachingObjectProtected(BreadCrumbControl breadCrumb)
        {
            int index = ExtraElements.IndexOf(MainContent) - 1;
            if (index < 0)
                return;

            UIElement previous = ExtraElements[index];
            breadCrumb.SetBreadCrumbToObject(previous);
            await ShowElementAsync(previous, false, false);
            if (previous is VelrinexDetailViewEx detailView)
                await detailView.RefreshAsync();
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
