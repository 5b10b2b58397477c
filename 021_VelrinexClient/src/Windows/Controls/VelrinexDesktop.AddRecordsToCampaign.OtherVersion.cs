/*
 * Adds campaign records by keeping the list and current filter text in fields, then opening a
 * desktop element named by lookup ids. Navigating back removes the newest extra element, its
 * breadcrumb tag and one link level, then shows, focuses and, for a detail view, refreshes the
 * element beneath.
 */
using DevExpress.Xpf.Bars;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Cursors = System.Windows.Input.Cursors;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        public async Task AddRecordsToCampaign(List<string> campaignRecords)
        {
            // Both values are set before the open call, which receives neither of them.
            pathSegments = campaignRecords;
            lastFilterText = GetFilterText();
            await OpenDesktopElementAsync(NameLookup.GetString(199284), NameLookup.GetString(199328), null, string.Empty, false);
        }

        private async Task NavigateBackAsync()
        {
            if (CurrentDesktopModel == null)
                return;

            // Index 0 is never removed: with a count of 3, element 2 is dropped and element 1
            // shown; with a count of 1, nothing changes.
            int index = ExtraElements.Count - 1;
            if (index > 0)
            {
                ExtraElements.RemoveAt(index);
                AppLinkLevel = AppLinkLevel - 1;
                // Removes the breadcrumb tag at the same index, keeping it in step with
                // ExtraElements.
                BreadCrumb.TagList.RemoveAt(index);
                OnTabItemHeaderChanged(new TabItemHeaderEventArgs { Header = CurrentDesktopModel.Name });
                // After the removal, index - 1 is the new last element.
                await ShowElementAsync(ExtraElements[index - 1], false, true);
                ((UIElement)Content).Focus();
                if (Content is VelrinexDetailViewEx detailView)
                    await detailView.RefreshAsync();
            }
            // Runs even when nothing was removed.
            SetActiveElement(null);
        }
    }
}
