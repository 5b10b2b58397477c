/*
 * Removes a hosted element from the desktop. The synchronous path hands removal to the enclosing
 * tab container, found by walking up the parent chain, while both async overloads go through
 * CloseElement, with an optional replacement element.
 */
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
            // The search starts at the parent of TabControl, not at TabControl itself, and climbs
            // the logical parents until it meets a TabControl or runs out.
            var p = TabControl.Parent;
            while (p != null && !(p is TabControl))
            {
                p = ((FrameworkElement)p).Parent;
            }

            // Passes this desktop along with the element and both flags unchanged.
            return ((TabItem)p).RemoveElement(this, element, dontCloseTab, jumpToParentTab);
        }
        public async Task<bool> RemoveElementAsync(UIElement element, bool dontCloseTab = false, bool jumpToParentTab = false)
        {
            // Passes null as the replacement and false for refreshing, since nothing new is shown.
            return await CloseElement(element, null, true, dontCloseTab, jumpToParentTab, false);
        }

        public async Task<bool> RemoveElementAsync(UIElement element, UIElement newElement, bool dontCloseTab = false, bool jumpToParentTab = false, bool refreshNewElement = true)
        {
            // Forwards refreshNewElement, which defaults to true, so the replacement is refreshed
            // unless the caller opts out.
            return await CloseElement(element, newElement, true, dontCloseTab, jumpToParentTab, refreshNewElement);
        }

    }
}
