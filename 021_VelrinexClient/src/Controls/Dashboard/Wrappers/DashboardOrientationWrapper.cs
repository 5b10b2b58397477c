/*
 * Wraps a dashboard orientation value so it can be offered as a choice with a readable label. The
 * implicit conversion lets enum members be listed directly where wrappers are expected, as the
 * list of available orientations does. ToString turns the wrapped value into the label shown.
 */
using System;
using System.Collections.Generic;

using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class DashboardOrientationWrapper : EnumerableWrapper<DashboardOrientation>
    {
        public DashboardOrientationWrapper ()
        {
            this.Type = DashboardOrientation.Vertical;
        }

        /// <summary>
        /// Only two choices are offered, each built through the implicit conversion below.
        /// </summary>
        public static IEnumerable<DashboardOrientationWrapper> GetAvailableDashboardOrientations()
        {
            return new List<DashboardOrientationWrapper> () {
                DashboardOrientation.Vertical,
                DashboardOrientation.VerticalWrapped
            };
        }

        public override string ToString()
        {
            DashboardOrientation orientation = this.Type;

            if (orientation == DashboardOrientation.VerticalWrapped)
            {
                return "Wrap vertically to multiple columns";
            }
            else if (orientation == DashboardOrientation.Vertical)
            {
                return "Wrap vertically to single column";
            }

            // Any orientation other than the two handled above ends here and throws.
            throw new ArgumentNullException ();
        }

        public static implicit operator DashboardOrientationWrapper (DashboardOrientation type)  { 
            return new DashboardOrientationWrapper () {
                Type = type
            };
        }
    }
}
