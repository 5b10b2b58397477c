/*
 * Closes desktop elements and tabs and opens database objects on the partial VelrinexDesktop
 * control. The CloseElement overloads first pick the element to activate after the close, either
 * the parent recorded in elementMap or the breadcrumb's parent TabControl, then hand off to
 * CloseSelectedTab. Closing everything, whether after a client change or before the desktop
 * closes, trims ExtraElements to its first entry and resets the back/forward position. Activation,
 * element creation and tag updates go to the BreadCrumb control. Database objects are shown by
 * running AddFilterAsync through the Dispatcher after a one-second delay.
 */
using DevExpress.XtraScheduler;
using Microsoft.Win32;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.ViewModels.Report;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Helpers;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {

        /// <summary>
        /// Closes all elements after client changed with all unsaved changes
        /// </summary>
        public async Task<bool> CloseAllElementsAfterClientChange()
        {
            return await TryCloseAllElements();
        }

        public async Task<bool> DesktopCanBeClosed()
        {
            return await TryCloseAllElements();
        }

        private async Task<bool> TryCloseAllElements()
        {
            // Once the list is trimmed, the result is true in every case.
            RemoveAllButFirstElement();
            return true;
        }

        private void RemoveAllButFirstElement()
        {
            // Walks backwards down to index 1 so that removals never shift entries still to be
            // visited and index 0 stays; with a count of 4 it removes 3, 2 and 1, and with 0 or 1
            // entries nothing is removed.
            for (int index = ExtraElements.Count - 1; index > 0; index--)
            {
                ExtraElements.RemoveAt(index);
            }

            // Moves the back/forward position to 0, the index of the only element left.
            _backAndForwardIndex = 0;
        }

        [UsedByPlugins]
        public async Task<bool> CloseElement(UIElement element, bool dontCloseTab = false, bool jumpToParentTab = true)
        {
            var desktopElement = GetDesktopElement(element);
            // The fallback target is the breadcrumb's parent when that parent is a TabControl, and
            // null otherwise.
            UIElement newElement = (BreadCrumb.Parent is not System.Windows.Controls.TabControl) ? null : BreadCrumb.Parent as System.Windows.Controls.TabControl;
            // A parent registered for the element takes precedence over the TabControl fallback,
            // but only when jumpToParentTab is set.
            if (desktopElement != null && jumpToParentTab)
            {
                newElement = desktopElement.ParentElement;
            }
            // Here the element is always activated and never refreshed; a non-FrameworkElement
            // becomes null through the as cast.
            return await CloseSelectedTab(element as FrameworkElement, jumpToParentTab, dontCloseTab, true, newElement as FrameworkElement, false);
        }

        internal DesktopElement GetDesktopElement(UIElement element)
        {
            // A null or unregistered element yields null, and the ContainsKey check keeps the
            // indexer from throwing KeyNotFoundException.
            if (element == null || !elementMap.ContainsKey(element))
                return null;

            return elementMap[element];
        }

        public async Task<bool> CloseElement(UIElement element, UIElement newElement, bool dontCloseTab = false, bool jumpToParentTab = true, bool refreshNewElement = false)
        {
            // A null element is reported as not closed, and CloseSelectedTab is not called.
            if(element == null)
            {
                return false;
            }

            // A newElement passed by the caller wins; the registered parent is looked up only when
            // none was given.
            if (jumpToParentTab && newElement == null)
            {
                var desktopElement = GetDesktopElement(element);

                if (desktopElement != null)
                {
                    newElement = desktopElement.ParentElement;
                }
            }

            return await CloseSelectedTab(element as FrameworkElement, jumpToParentTab, dontCloseTab, true, newElement as FrameworkElement, refreshNewElement);
        }

        public async Task<bool> CloseElement(UIElement uiElement, UIElement newElement, bool activateElement, bool dontCloseTab = false, bool jumpToParent = true, bool refreshNewElement = false)
        {
            var currentTabItem = BreadCrumb.GetTabItemFromChildElement(uiElement);

            // In this overload the breadcrumb's parent TabControl replaces any supplied newElement
            // whenever jumpToParent is set.
            if (jumpToParent &&  BreadCrumb.Parent is TabControl)
            {
                newElement = BreadCrumb.Parent as TabControl;
            }

            var closed = await CloseSelectedTab(uiElement as FrameworkElement, jumpToParent, dontCloseTab, activateElement, newElement as FrameworkElement, refreshNewElement);

            return closed;
        }

        private async Task SetNewActiveElement(UIElement uiElement, UIElement newElement, bool refreshNewElement)
        {
            // Refreshing and filter reloading are inverted, so refreshNewElement true passes
            // reloadFilters false.
            await SetActiveElement(uiElement, newElement, !refreshNewElement);
        }

        public void UpdateBreadCrumbGuid(string guid)
        {
            // Only a final tag of type TagDetailViewModel receives the guid; an empty TagList or
            // any other tag type leaves everything unchanged.
            if (BreadCrumb.TagList.Count > 0 && BreadCrumb.TagList.Last() is TagDetailViewModel detailViewModel)
            {
                detailViewModel.StoredGuid = guid;
            }
        }

        private async Task SetActiveElement(UIElement uiElement, UIElement newElement, bool reloadFilters = true, bool refreshNewElement = false)
        {
            await BreadCrumb.SetActiveElement(uiElement, newElement, reloadFilters, refreshNewElement);
        }

        private async Task<bool> PrepareClose(DesktopElement dtElement)
        {
            return true;
        }

        private static string FilterCharacters(object input)
        {
            var stringBuilder = new StringBuilder();

            // The input must enumerate as chars, as a string does; only '-' is dropped, so "12-34"
            // becomes "1234", and any other input type throws InvalidCastException.
            using var enumerator = ((IEnumerable<char>)input).Where(character => character != '-').GetEnumerator();
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                stringBuilder.Append(current);
            }

            return stringBuilder.ToString();
        }

        internal async Task CreateNewElement(UIElement element, string header, object elementObject, bool cacheActiveElement = true)
        {
            await BreadCrumb.CreateNewElement(element, header, elementObject, cacheActiveElement);
        }

        [UsedByPlugins]
        public void ShowDatabaseObject(string name)
        {
            ShowDatabaseObject(name, null);
        }

        [UsedByPlugins]
        public async void ShowDatabaseObject(string name, cFilter filter)
        {
            // Dispatcher.Invoke runs the lambda on the UI thread and returns its Task, which is
            // then awaited.
            await Dispatcher.Invoke(() => ShowDatabaseObjectAsync(name, filter));
        }

        [UsedByPlugins]

        public async Task ShowDatabaseObjectAsync(string name)
        {
            await ShowDatabaseObjectAsync(name, null);
        }

        [UsedByPlugins]
        public async Task ShowDatabaseObjectAsync(string name, cFilter filter)
        {
            // Waits one second before the filter is applied.
            await Task.Delay(TimeSpan.FromSeconds(1));
            // Name and filter go to AddFilterAsync on the dispatcher thread, and the task it
            // returns is awaited.
            await Dispatcher.Invoke(() => AddFilterAsync(name, filter));
        }
    }
}
