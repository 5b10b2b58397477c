/*
 * Opens a database object's detail through the connector and tears down the desktop's elements,
 * with CloseAll wrapping CleanUp. CleanUp goes through the extra elements from last to first, lets
 * DekoratorNeu.RemoveInd approve each one, and then disposes or releases it. A refusal ends the
 * cleanup with false and clears nothing more. After that it detaches every mapped element, empties
 * the grid, the map and the list, and raises ViewOnAllChildWindowClose.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private async Task LoadDetail(string databaseObjectName)
        {
            this.LogTrace("LoadDetail " + databaseObjectName + " start", null, null, "VelrinexDesktop.async void LoadDetail(string databaseObjectName)");
            // Without a connector nothing is opened and the task just completes.
            if (Connector == null)
                return;
            string clientKey = Connector.CurrentSession.Configuration.GetValue("DATABASEOBJECT").ToString();
            await Connector.OpenDatabaseObjectAsync(databaseObjectName, clientKey);
            this.LogTrace("LoadDetail " + databaseObjectName + " done", null, null, "VelrinexDesktop.async void LoadDetail(string databaseObjectName)");
        }

        private async Task<bool> CleanUp()
        {
            this.LogTrace("Call ViewOnAllChildWindowClose", null, null, "VelrinexDesktop.CleanUp");

            for (var i = ExtraElements.Count - 1; i >= 0; i--)
            {
                // Re-checks the index because the list may have shrunk while an earlier removal
                // was awaited.
                if (i >= ExtraElements.Count)
                    continue;
                UIElement be = ExtraElements[i];
                DesktopElement r = GetDesktopElement(be);
                // On a refusal, elements already handled in this loop stay disposed, while the
                // map, the grid and the list are left as they are.
                if (!await DekoratorNeu.RemoveInd(this, r))
                    return false;
                if (be is IDisposable disposable)
                    disposable.Dispose();
                if (be is VelrinexDetailViewEx detailView)
                    ReleaseDetailView(detailView);
            }

            // Loops over a copy of the keys, and a failing detach is ignored so the remaining
            // elements are still detached.
            foreach (var element in elementMap.Keys.ToList())
            {
                try
                {
                    DetachElement(element);
                }
                catch (Exception)
                {
                }
            }

            if (GridDesktop != null)
                GridDesktop.Children.Clear();

            elementMap.Clear();

            ExtraElements.Clear();

            ViewOnAllChildWindowClose();
            this.LogTrace("Call ViewOnAllChildWindowClose END", null, null, "VelrinexDesktop.CleanUp");
            return true;
        }

        private async Task<bool> CloseAll()
        {
            this.LogTrace("Call CleanUp", null, null, "VelrinexDesktop.CloseAll");
            if (!await CleanUp())
                return false;
            // Focus is taken only after a cleanup that was not refused.
            Focus();
            this.LogTrace("Call CleanUp END", null, null, "VelrinexDesktop.CloseAll");
            return true;
        }

    }
}
