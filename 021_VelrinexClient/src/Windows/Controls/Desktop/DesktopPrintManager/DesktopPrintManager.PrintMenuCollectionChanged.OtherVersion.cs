/*
 * Handles collection changes by passing sender and popup-menu arguments unchanged to
 * PrintMenu_DoMethodAsync.
 */
using Velrinex.Forms;
using System;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {

        /// <summary>
        /// Being async void fits the event-handler signature, so whoever raises the event cannot
        /// await completion.
        /// </summary>
        private async void Collection_CollectionChanged(object sender, Forms.PopupMenuDoMethodEventArgs e)
        {
            await PrintMenu_DoMethodAsync(sender, e);
        }

    }
}
