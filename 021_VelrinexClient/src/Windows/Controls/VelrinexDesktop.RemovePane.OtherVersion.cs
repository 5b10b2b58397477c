/*
 * Keeps a desktop menu window available and saves the state of the other displays on the desktop
 * control. removePane reuses the menu returned by GetDesktopMenu or builds and initializes a new
 * one. It shows the menu only when it was built here and reports whether it was created.
 * rememberAllModified checks the current content for changes. If it finds any, it remembers each
 * non-menu display in elementMap and then clears the elements.
 */
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent
    {

        public async Task<Tuple<DesktopMenu, bool>> removePane()
        {
            // isNew stays true only when GetDesktopMenu finds no menu, so showWindow runs only for
            // a menu built here.
            var isNew = true;
            var created = false;
            try
            {
                var currDisplay = await GetDesktopMenu();
                if (currDisplay != null)
                {
                    isNew = false;
                }
                if (currDisplay == null)
                {
                    currDisplay = new DesktopMenu(mDatabase, this, getConnector());
                    // The new menu is shown without taking activation, and focus goes back to
                    // contentControl afterwards.
                    currDisplay.ShowActivated = false;
                    currDisplay.select();
                    await currDisplay.initialize();
                    created = true;
                }
                if (isNew)
                {
                    await showWindow(currDisplay, "", null, true);
                }
                contentControl.Focus();
                var retVal = new Tuple<DesktopMenu, bool>(currDisplay, created);
                return retVal;
            }
            catch (Exception ex)
            {
                this.logException(ex, "");
                if (ex is ServerExceptionReinitialize)
                {
                    Trace.Write(ex, null, false, null, LogLevel.Error, "");
                }
                // On any failure callers get null instead of a tuple, so they must check for null.
                return null;
            }
        }
        public async Task rememberAllModified()
        {
            // This defaults to true, so content that is neither a detail view nor an
            // IDesktopUserControlV2, including null content, still triggers remembering.
            var modified = true;
            if (this.contentControl.Content is VelrinexDetailViewEx editview)
            {
                modified = await editview.IsModified();
            }
            else if (this.contentControl.Content is IDesktopUserControlV2)
            {
                modified = DesktopUserControlV2Wrapper.HasOpenDetails(this.contentControl.Content as IDesktopUserControlV2);
            }
            if (modified)
            {
                foreach (var display in elementMap.Keys)
                {
                    // The desktop menu is skipped, and every other display is remembered before
                    // ClearElements(true) runs.
                    if (display is not DesktopMenu)
                    {
                        await RememberAll(display, false, true);
                    }
                }
                await ClearElements(true);
            }
        }
    }
}
