/*
 * Handles a click on a breadcrumb entry by closing the views stacked after the chosen one,
 * rebuilding the trail if any were closed, and showing the chosen view. ExtraElements and
 * BreadCrumb.TagList are read as parallel lists, and childIndex follows the index of the active
 * view.
 */
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer, IComponentConnector
    {
        private async void BreadCrumb_SelectionChanged(object sender, Velrinex.Client.Windows.ControlsV2.BreadCrumb.SelectionChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            // The item's Identifier serves as a position in ExtraElements.
            int selectedIndex = e.SelectedItem.Identifier;
            if (!int.TryParse(selectedIndex.ToString(), out int targetIndex))
            {
                return;
            }

            if (ReportManager != null)
            {
                // The tag's position in TagList indexes ExtraElements directly, so both lists must
                // stay aligned; an app link entry is shown by ReportManager and nothing is
                // trimmed.
                int tagIndex = BreadCrumb.TagList.IndexOf(e.SelectedItem);
                if (ExtraElements[tagIndex] is AppLinkUIElement)
                {
                    await ReportManager.ShowActiveElement();
                    return;
                }
            }

            List<TagViewModel> tags = BreadCrumb.TagList.ToList();
            bool removed = false;
            childIndex = ExtraElements.Count - 1;

            // Walks from the last view down to just above the target; with five views and target
            // 2, indices 4 and 3 are removed in that order.
            for (int index = ExtraElements.Count - 1; index > targetIndex; index--)
            {
                // A detail view can refuse to close; the selection then stops at that view, and the
                // trail is rebuilt for any views already removed.
                if (ExtraElements[index] is VelrinexDetailViewEx detailView && !await detailView.executeRepeatingPeriod())
                {
                    // If the topmost view refuses, no change was made, so the click is ignored.
                    if (!removed)
                    {
                        return;
                    }

                    // The refusing view becomes the one shown, and views below it stay.
                    targetIndex = index;
                    break;
                }

                removed = true;

                ExtraElements.RemoveAt(index);
                childIndex = childIndex - 1;
                // This guard allows the tag list to be shorter than ExtraElements.
                if (tags.Count > index)
                {
                    tags.RemoveAt(index);
                }
            }

            if (removed)
            {
                // The selection is cleared, then the trail is replaced with the trimmed copy.
                BreadCrumb.SelectedItem = null;
                BreadCrumb.TagList.Clear();
                BreadCrumb.TagList.AddRange(tags);
            }

            childIndex = targetIndex;
            await showActiveElement(ExtraElements[targetIndex], registerToTag: false, cacheActiveElement: true);

            // A grid view gets focus on its search box; other views take focus themselves.
            if (ManageUI is VelrinexGrid)
            {
                TextBoxSearchV2.Focus();
            }
            else
            {
                ManageUI.Focus();
            }
        }
    }
}
