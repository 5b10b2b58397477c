using System.Windows.Controls;
using System;
using System.Threading.Tasks;
using System.Windows;
using Common.Logging;
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using System.Windows.Markup;
using System.Xaml;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;

namespace Velrinex.Client.Windows.Controls
{
    using System;

    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : ISpinningWheelContainer, IParent, IWpfParent
    {
        /// <summary>
        /// As an async void event handler, an exception thrown after the await is not returned to
        /// the caller. It surfaces on the UI dispatcher instead.
        /// </summary>
        private async void Menu_OnClick(object sender, DesktopMenuClickEventArgs e)
        {
            await this.ObjectSelectedChanged(e.Tag, true, false);
        }

        private async Task<bool> RaiseEventBeforeShowList(string objectName)
        {
            bool result;
            try
            {
                // Each call builds a new event object, so a Handled value from an earlier call
                // never carries over.
                EventBeforeShowList eventBeforeList = new EventBeforeShowList(this, objectName);
                await this.Connector.DoPluginEvent(this, eventBeforeList, "EventBeforeShowList");
                // The returned value is the Handled flag that extensions set while handling the
                // event, so true means they asked to stop before the list is shown.
                result = eventBeforeList.Handled;
            }
            catch (Exception ex)
            {
                this.LogError(ex, "schon- und fertig gestartert)\r\n");
                // Any exception while waiting on the extensions is logged at error level and
                // yields false, the same value as when no extension set Handled.
                result = false;
            }

            return result;
        }
    }
}
