/*
 * Shuts down the desktop's hosted elements. Grids stay in place with only their data sources
 * closed, and DesktopMenu entries are left alone. Every other element is closed, then disposed,
 * then removed from both the ExtraElements list and the GridDesktop panel. Closing runs first, so
 * disposal and removal act on elements that are already shut down.
 */
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.PluginAttribute;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Windows.Basics;
using System.Windows.Threading;
using Velrinex.Database;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Docking;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        #region Close desktop

        public async Task<bool> CloseAllElements()
        {
            // Walks backwards and rechecks the count on each pass, because an awaited close may
            // shrink ExtraElements before the next index is read.
            for (int i = ExtraElements.Count - 1; i >= 0; i--)
            {
                if (ExtraElements.Count <= i) continue;

                var element = ExtraElements[i];
                // Nested VelrinexDesktop entries are not closed here, but the loops below still
                // dispose and remove them.
                if (element is VelrinexGrid)
                    await (element as VelrinexGrid).CloseDataSource();
                else if (!(element is VelrinexDesktop))
                    await CloseElement(element, false, true);
            }

            foreach (var element in ExtraElements)
            {
                if (element is VelrinexGrid) continue;
                if (element is DesktopMenu) continue;
                (element as IDisposable)?.Dispose();
            }

            foreach (var child in GridDesktop.Children)
            {
                if (child is VelrinexGrid) continue;
                if (child is DesktopMenu) continue;
                (child as IDisposable)?.Dispose();
            }

            // Entries from elementMap are removed here, after the disposal loops, so those foreach
            // loops never iterate a list that is changing.
            foreach (var first in elementMap.Keys)
            {
                if (first is VelrinexGrid) continue;
                if (first is DesktopMenu) continue;
                ExtraElements.Remove(first);
            }

            // Iterating in reverse keeps later indexes valid after each removal, so no entry is
            // skipped.
            for (int i = ExtraElements.Count - 1; i >= 0; i--)
            {
                if (ExtraElements[i] is VelrinexGrid) continue;
                if (ExtraElements[i] is DesktopMenu) continue;
                ExtraElements.Remove(ExtraElements[i]);
            }

            // Same reverse sweep for the panel's children, again keeping grids and menus.
            for (int i = GridDesktop.Children.Count - 1; i >= 0; i--)
            {
                if (GridDesktop.Children[i] is VelrinexGrid) continue;
                if (GridDesktop.Children[i] is DesktopMenu) continue;
                GridDesktop.Children.Remove(GridDesktop.Children[i]);
            }

            // Always returns true; an exception from an awaited close propagates to the caller
            // instead.
            return true;
        }

        public async Task<bool> CloseElement(UIElement element, bool dontCloseTab)
        {
            // An element that is not a FrameworkElement reaches CloseSelectedTab as null because
            // of the as-cast.
            return await CloseSelectedTab(element as FrameworkElement, true, dontCloseTab, true, null, false);
        }

        #endregion Close desktop
    }
}
