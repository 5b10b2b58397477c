
/*
 * Tracks a nested loading state for the desktop tab with a counter guarded by SpinningWheelLock.
 * Each ShowLoadingInTab call raises the count, and only the call that moves it from 0 to 1, when
 * buttons are to be disabled, sets MungUI_Loading on a detail view and raises loadedHandler.
 * CollapseLoadingInTab lowers the count and, once it reaches zero, clears the flag and raises
 * hideTabLoadingHandler. Calls are meant to be paired, so two shows need two collapses before the
 * indicator hides.
 */
namespace Velrinex.Client.Windows.Controls
{
    using Velrinex.Client.Windows.ControlsV2.BreadCrumb;
    using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Threading.Tasks;
    using Velrinex.Client.Controls.Dashboard.Interfaces;
    using Velrinex.Client.Windows.Basics;
    using Velrinex.Client.Windows.Controls.Desktop;
    using System.Windows.Interop;
    using Velrinex.Client.Common.PluginAttribute;
    using System.Linq;
    using Velrinex.Client.Windows.Basics.Helpers;

    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Bind to this property to see if you are currently executing the transfer of positions.
        /// </summary>
        public bool TransferingPositions
        {
            // Reads and writes the isAttached field directly; the setter raises no change
            // notification.
            get { return isAttached; }
            set { isAttached = value; }
        }

        public void ShowLoadingInTab()
        {
            // Defaults to disabling buttons.
            this.ShowLoadingInTab(true);
        }

        public void ShowLoadingInTab(bool disableButtons)
        {
            lock (SpinningWheelLock)
            {
                loadingCount++;

                // Only the first of nested calls acts: after two shows the count is 2, and the
                // second call changes nothing. If the first call passes false, a later call with
                // true does not disable the buttons.
                if (loadingCount == 1 && disableButtons)
                {
                    VelrinexDetailViewEx detailViewEx = this.FindVisualChildren<VelrinexDetailViewEx>().FirstOrDefault();

                    if (detailViewEx != null)
                    {
                        detailViewEx.MungUI_Loading = true;
                    }

                    RoutedEventHandler handler = this.loadedHandler;

                    if (handler != null)
                    {
                        // The handler runs while SpinningWheelLock is still held.
                        handler(this, new RoutedEventArgs());
                    }
                }
            }
        }

        public void CollapseLoadingInTab(UIElement activeElement = null)
        {
            lock (SpinningWheelLock)
            {
                loadingCount--;

                if (loadingCount <= 0)
                {
                    // Clamping keeps an extra collapse from driving the count negative; such a
                    // call still clears the flag and raises the hide handler again.
                    loadingCount = 0;

                    // A detail view passed in is cleared directly; any other element, or null,
                    // falls back to the first detail view in the visual tree.
                    VelrinexDetailViewEx detailViewEx = activeElement as VelrinexDetailViewEx;

                    if (detailViewEx == null)
                    {
                        VelrinexDetailViewEx firstDetailView = this.FindVisualChildren<VelrinexDetailViewEx>().FirstOrDefault();

                        if (firstDetailView != null)
                        {
                            firstDetailView.MungUI_Loading = false;
                        }
                    }
                    else
                    {
                        detailViewEx.MungUI_Loading = false;
                    }

                    RoutedEventHandler handler = this.hideTabLoadingHandler;

                    if (handler != null)
                    {
                        handler(this, new RoutedEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Appends a TagDetailViewModel with the given caption and guid to the bread crumb's
        /// TagList.
        /// </summary>
        public void AddBreadCrumbItem(string itemName, string guid)
        {
            // Every entry takes the current _backAndForwardIndex value, which this method never
            // advances.
            BreadCrumb.TagList.Add(new TagDetailViewModel()
            {
                Identifier = _backAndForwardIndex,
                Caption = itemName,
                StoredGuid = guid
            });
        }

        /// <summary>
        /// Sets the focus on the current DetailView inside a TabItemPanel.
        /// </summary>
        /// <param name="element"> The element to set the Focus on.</param>
        public void SetDetailViewActiveControl(UIElement element)
        {
            // The visual tree is searched twice; when no detail view exists, the element is
            // ignored.
            if (this.FindVisualChildren<VelrinexDetailViewEx>().FirstOrDefault() != null)
            {
                this.FindVisualChildren<VelrinexDetailViewEx>().FirstOrDefault().ActiveControl = element;
            }
        }

    }
}
