/*
 * Opens a print preview by building an XPS viewer for the object, print setting and selected
 * records, placing it as the parent's main content and focusing it. On any exception the error is
 * shown and null is returned, so callers must check the result.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Forms;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;
using Common.Logging;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        public async Task<VelrinexXPSViewer> PrintAsync(string objectName, string fileName, string printGuid, List<string> selectedGuids, List<Velrinex.Client.Common.Utils.Types.UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy)
        {
            try
            {
                // Null when the parent is not hosted in a window, which leaves
                // BusinessIntelligence null.
                FrameworkElement mainWindow = Window.GetWindow(this._parent);
                var offlineViewer = new VelrinexXPSViewer(this._parent, this.Connector, objectName, printGuid, selectedGuids, listUniqueFieldValues, orderBy);
                // Only an exact VelrinexBI parent window is passed on; a subclass of it gets null
                // because of the exact type comparison.
                offlineViewer.BusinessIntelligence = mainWindow != null && mainWindow.GetType() == typeof(VelrinexBI) ? (VelrinexBI)mainWindow : null;

                offlineViewer.FileName = fileName;
                offlineViewer.ListUniqueFieldValues = listUniqueFieldValues;

                // The viewer is placed in the parent before Focus is called, since WPF cannot
                // focus an element that is not yet in the visual tree.
                await this._parent.SetMainContent(offlineViewer, true);
                offlineViewer.Focus();
                return offlineViewer;
            }
            catch (Exception ex)
            {
                ClientMethods.ShowException(this, ex, "");

                // Every error is shown to the user, but only this exception type is also logged.
                if (ex is ServerExceptionReinitialize)
                {
                    this.LogError(ex, "");
                }
            }

            // Reached only after an exception has been caught and shown.
            return null;
        }
    }
}
