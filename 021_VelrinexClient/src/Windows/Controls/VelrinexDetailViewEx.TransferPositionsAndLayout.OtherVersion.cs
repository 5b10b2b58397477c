/*
 * Clears and refreshes the detail view's UI. One method writes design or report continuation info
 * into the support container from the desktop's shared QDoc state. A Loaded handler scrolls the
 * layout control so that the element raising the event is fully visible horizontally. Two helpers
 * detach the layout control's children and available items from this control's logical tree before
 * emptying those collections.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Types;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Common;
using Velrinex.Database;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        public async Task TransferPositionsGetDocument(string fromObjectName, string contact)
        {
            return;
        }

        public async Task TransferPositionGetPositions(string fromObjectName, string document)
        {
            return;
        }

        public async Task TransferPositionAddPosition(string fromObjectName, string position, bool bLast, OrderPositionDesc posDesc)
        {
            return;
        }

        public async Task TransferPositionAddPosition(string fromObjectName, ServerConnectorDataTable dtFrom, bool bLast, OrderPositionDesc posDesc)
        {
            return;
        }

        /// <summary>
        /// Contains no await, so it runs synchronously. The content is set only when a name and its
        /// FromUol counterpart are both non-null and non-empty. The report check runs second, so if
        /// both pairs are filled, the report text replaces the design text. If neither pair is
        /// filled, the existing content is left unchanged.
        /// </summary>
        public async Task ShowDesignName()
        {
            if (AppData.Instance.Desktop.QDoc.DesignObjectName != null)
            {
                if (AppData.Instance.Desktop.QDoc.DesignObjectName != string.Empty)
                {
                    if (AppData.Instance.Desktop.QDoc.DesignObjectNameFromUol != null)
                    {
                        if (AppData.Instance.Desktop.QDoc.DesignObjectNameFromUol != string.Empty)
                        {
                            this.SupportContainer.Content = "Info [continue DESIGN: " + AppData.Instance.Desktop.QDoc.DesignObjectName + "] [from LOC: " + AppData.Instance.Desktop.QDoc.DesignObjectNameFromUol + "]";
                        }
                    }
                }
            }

            if (AppData.Instance.Desktop.QDoc.ReportObjectName != null)
            {
                if (AppData.Instance.Desktop.QDoc.ReportObjectName != string.Empty)
                {
                    if (AppData.Instance.Desktop.QDoc.ReportObjectNameFromUol != null)
                    {
                        if (AppData.Instance.Desktop.QDoc.ReportObjectNameFromUol != string.Empty)
                        {
                            this.SupportContainer.Content = "Info [continue REPORT: " + AppData.Instance.Desktop.QDoc.ReportObjectName + "] [from LOC: " + AppData.Instance.Desktop.QDoc.ReportObjectNameFromUol  + "]";
                        }
                    }
                }
            }

            return;
        }

        [Obsolete("This function is not used anywhere and it might be removed in a later version.")]
        public string GetSetting()
        {
            if (this.caption != string.Empty)
                return this.caption;

            var set = this.GetControlSetting(false, false);

            return set;
        }

        private void FormMain_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            DevExpress.Xpf.LayoutControl.LayoutControl layout = sender as DevExpress.Xpf.LayoutControl.LayoutControl;

            // Gets the source element's rectangle relative to the layout control, so Left and
            // Right can be compared directly with the visible range from 0 to ActualWidth.
            Rect bounds = DevExpress.Xpf.Core.Native.LayoutHelper.GetRelativeElementRect(e.Source as FrameworkElement, layout);

            // A negative Left means the element starts before the visible area. With
            // HorizontalOffset 100 and Left -30, the new offset becomes 70.
            if (bounds.Left < 0 && layout != null)
            {
                layout.SetHorizontalOffset(layout.HorizontalOffset + bounds.Left);
            }

            // Overflow on the right is scrolled by exactly the excess. With ActualWidth 500, Right
            // 530 and offset 0, the new offset becomes 30.
            if (layout != null && bounds.Right > layout.ActualWidth)
            {
                layout.SetHorizontalOffset(layout.HorizontalOffset + (bounds.Right - layout.ActualWidth));
            }
        }

        /// <summary>
        /// Detaches every child from this control's logical tree, then empties
        /// layoutControl.Children.
        /// </summary>
        private void RebuildLayoutGroups()
        {
            // Handles layout groups first; the next loop handles the remaining elements.
            for (int i = layoutControl.Children.Count - 1; i >= 0; i--)
            {
                System.Windows.UIElement cur = layoutControl.Children[i];

                if (cur is LayoutGroup)
                    RemoveLogicalChild(cur);
            }

            for (int j = layoutControl.Children.Count - 1; j >= 0; j--)
            {
                System.Windows.UIElement cur = layoutControl.Children[j];

                if (!(cur is LayoutGroup))
                    RemoveLogicalChild(cur);
            }

            // Runs only after both passes, so each child has been passed to RemoveLogicalChild
            // before the collection is emptied.
            layoutControl.Children.Clear();
        }

        /// <summary>
        /// Applies the same two-pass detach to the layout control's AvailableItems, groups first
        /// and then the other elements, before clearing that list.
        /// </summary>
        private void ArrangeLayoutItems()
        {
            for (int i = layoutControl.AvailableItems.Count - 1; i >= 0; i--)
            {
                FrameworkElement cur = layoutControl.AvailableItems[i];

                if (cur is LayoutGroup)
                    RemoveLogicalChild(cur);
            }

            for (int j = layoutControl.AvailableItems.Count - 1; j >= 0; j--)
            {
                FrameworkElement cur = layoutControl.AvailableItems[j];

                if (!(cur is LayoutGroup))
                    RemoveLogicalChild(cur);
            }

            layoutControl.AvailableItems.Clear();

            // Forces a synchronous measure and arrange pass, so the cleared items are reflected
            // before the method returns.
            UpdateLayout();
        }
    }
}
