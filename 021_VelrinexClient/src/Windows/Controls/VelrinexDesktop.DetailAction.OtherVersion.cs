/*
 * Handles a detail action by picking an object name and breadcrumb text, then opening either a
 * child window or the object itself, depending on the type the server connector reports for that
 * name.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        public async Task OnDetailActionDoSomething()
        {
            string name = objectName;
            string text = GetBreadCrumbText(null);

            // A grid shown in the parent detail view replaces the desktop's own name and text; if
            // the view is missing or holds other content, the defaults stay.
            if (ParentDetailView?.Content is VelrinexGrid velrinexGrid)
            {
                name = velrinexGrid.ObjectName;
                text = velrinexGrid.GetBreadCrumbText(true);
            }

            if (string.Equals(serverConnector.GetObjectType(name), "notificationWindow", StringComparison.OrdinalIgnoreCase))
            {
                // Stored in the field before the load, because the child window call receives no
                // breadcrumb argument.
                breadCrumbText = text;

                await LoadChildWindow("load", "Geschäftsangebot", null, string.Empty, false);
            }
            else
            {
                await OpenObject(name, text, "");
            }
        }
    }
}
