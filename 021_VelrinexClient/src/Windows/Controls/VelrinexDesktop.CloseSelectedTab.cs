/*
 * Closes the element shown on the desktop and steps back one place in its navigation history. The
 * method finds the desktop entry for the element and may pass the close to a parent desktop. It
 * then asks PrepareClose whether closing may go ahead, handles the element by its kind, trims the
 * breadcrumb, activates the next element and lowers BackAndForwardIndex. It returns true when
 * closing went ahead or there was nothing to close, and false when vetoed, delegated or failed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Controls.Version_2.UserSettings;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent
    {

        private async Task<bool> CloseSelectedTab(FrameworkElement? uiElement, bool jumpToParent, bool dontCloseTab, bool activateElement,
            FrameworkElement? newElement, bool refreshNewElement)
        {
            // Logs a debug message looked up by its id, always under the same category id.
            void Trace(int messageId) => this.LogDebug(NameLookup.Get(messageId), null, NameLookup.Get(200384));

            Trace(200340);
            var desktopElement = GetDesktopElement(uiElement);
            // With no desktop entry there is nothing to close, so this counts as success.
            if (desktopElement == null)
            {
                Trace(200412);
                return true;
            }

            // In a nested desktop, a detail view sitting right after the first breadcrumb item
            // with no replacement closes the parent's tab instead, and false tells the caller that
            // this desktop did nothing itself. The BackAndForwardIndex > 0 check keeps the index -
            // 1 access in range.
            if (parentDesktop != null && uiElement is VelrinexDetailViewEx && newElement == null
                && BackAndForwardIndex > 0 && BreadCrumb.TagList[BackAndForwardIndex - 1].IsFirstItem)
            {
                await parentDesktop.CloseActualTab(true, false);
                return false;
            }

            try
            {
                // A veto from PrepareClose returns before any state is changed.
                bool canClose = await PrepareClose(desktopElement);
                if (!canClose)
                {
                    Trace(201010);
                    return canClose;
                }

                bool isXpsViewer = false;
                var selector = uiElement as DatabaseObjectSelector.DatabaseObjectSelector;
                if (selector != null)
                {
                    Trace(200494);
                    selector.CancelSelection();
                    HideDatabaseObjectSelector();
                }
                else if (uiElement is DesktopMenu)
                {
                    Trace(200562);
                    SearchBox.Text = string.Empty;
                    // Closes the whole desktop only when tab closing is allowed and the control is
                    // not reported as embedded.
                    if (closeDesktopHandler != null && !dontCloseTab && this.CheckDesktopUserControlEmbedded() != true)
                        closeDesktopHandler(this, new CloseDesktopEventArgs(this, jumpToParent));
                }
                else if (uiElement != null)
                {
                    Trace(200608);
                    isXpsViewer = uiElement is VelrinexXPSViewer;

                    if (newElement == null)
                        newElement = desktopElement.ParentElement as FrameworkElement;

                    // These kinds stay in GridDesktop. At history index 0 the whole desktop closes
                    // unless the tag three from the end is the first item. For example, with 2
                    // tags it always closes.
                    if (uiElement is VelrinexBoxes || uiElement is VelrinexDashboard || uiElement is VelrinexLLViewer
                        || uiElement is VelrinexGrid || uiElement is VelrinexDetailViewEx
                        || uiElement is IDesktopUserControlV2 || uiElement is IDesktopUserControl
                        || uiElement is VelrinexEMail || uiElement is UserAccountSettingsControl)
                    {
                        if (BackAndForwardIndex == 0 && !dontCloseTab)
                        {
                            var tags = BreadCrumb.TagList;
                            if (tags.Count <= 2 || !tags[tags.Count - 3].IsFirstItem)
                            {
                                Trace(200768);
                                closeDesktopHandler?.Invoke(this, new CloseDesktopEventArgs(this, jumpToParent));
                            }
                        }
                    }
                    else
                    {
                        Trace(200662);
                        // Other elements are removed and disposed. Nulling uiElement makes the
                        // later cached-release and grid-refresh checks skip it.
                        GridDesktop.Children.Remove(uiElement);
                        Trace(200702);

                        if (uiElement is IDisposable disposable)
                        {
                            disposable.Dispose();
                        }

                        uiElement = null;
                        Trace(200744);
                    }

                    // An XPS viewer keeps its breadcrumb tag, while any other element drops the
                    // last tag.
                    if (BreadCrumb.TagList.Count - 1 >= 0 && !isXpsViewer)
                    {
                        Trace(200802);
                        BreadCrumb.TagList.RemoveAt(BreadCrumb.TagList.Count - 1);
                    }
                }

                if (activateElement && jumpToParent)
                {
                    Trace(200860);
                    // In a nested desktop with no history left, a detail view parent is not
                    // reactivated.
                    if (parentDesktop != null && BackAndForwardIndex <= -1 && newElement is VelrinexDetailViewEx)
                        newElement = null;

                    await SetNewActiveElement(uiElement, newElement, refreshNewElement);
                }

                // Releases the cache at the index before it is lowered below.
                if (uiElement is VelrinexDetailViewEx { IsCached: true })
                    ReleaseCachedTab(BackAndForwardIndex);

                // The index never goes below -1, so 0 becomes -1 and -1 stays.
                if (BackAndForwardIndex > -1)
                    BackAndForwardIndex = BackAndForwardIndex - 1;

                Trace(200902);

                // Going back from a detail view to a grid reloads the grid unless SkipGridRefresh
                // is set.
                if (uiElement is VelrinexDetailViewEx && newElement is VelrinexGrid && !SkipGridRefresh)
                    await ((VelrinexGrid)newElement).RefreshAsync(false);

                Trace(200972);
                RefreshBreadCrumbTitle();

                Trace(201010);
                return canClose;
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so control falls through to return false.
                this.LogException(ex, null, true, global::Common.Logging.LogLevel.Error, NameLookup.Get(200384));
            }

            Trace(201058);
            return false;
        }
    }
}
