using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Placement of the desktop menu's groups, which the menu lays out by their margins.
    /// </summary>
    internal static class GeExt
    {
        /// <summary>
        /// The left and top position for a rectangle of the given size in the row that starts at top:
        /// right of the groups that already lie in that row, or at the row's start when it would pass
        /// the available width. The groups are read on their dispatcher.
        /// </summary>
        public static Tuple<double, double> GetPositionForAddingTo(double availableWidth, double top, double width, double height, IEnumerable<DesktopGroup> groups, Dispatcher dispatcher)
        {
            double left = 0;
            dispatcher.Invoke(() =>
            {
                foreach (DesktopGroup group in groups)
                {
                    // A group lies in the row when its vertical extent overlaps the row's band.
                    if (group.Margin.Top < top + height && group.Margin.Top + group.ActualHeight > top)
                        left = Math.Max(left, group.Margin.Left + group.ActualWidth);
                }
            });

            if (left + width > availableWidth)
                left = 0;

            return Tuple.Create(left, top);
        }
    }
}
