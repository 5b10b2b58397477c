/*
 * Opens a view of a target object for the first valid value selected on this desktop. If no valid
 * values exist, the user gets an information message and nothing opens. One specific object name
 * is routed to a calendar plugin hosted in a newly opened desktop. Every other name gets a detail
 * view, which is linked to the source database and record through a registered event, then
 * initialized, pointed at the record and refreshed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Newtonsoft.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.PluginAttribute;


namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, Velrinex.Client.Controls.Dashboard.Interfaces.IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Method to show single Object
        /// </summary>
        /// <param name="toDatabaseObjectName">Name of the object in the database</param>
        /// <returns>Task to wait for</returns>
        public async Task showObject(string toDatabaseObjectName)
        {
            // An empty list ends the method after the message box, before any view or desktop is
            // created.
            List<string> validValues = this.getValuesValid();
            if (validValues.Count == 0)
            {
                VelrinexMessageBox.Show(Properties.Resources.NotEnoughValuesMessage, MessageBoxButton.OK, MessageBoxImage.Information, null, true);
                return;
            }
            // Only the first valid value is used; any further values are ignored.
            string firstValue = validValues[0];
            string databaseName = this.getDatabaseName();

            // Get servertable to show detailview
            VelrinexObject tmpObjLink = new VelrinexObject(toDatabaseObjectName, toDatabaseObjectName, this.getDesktopDatabaseParent().getTable(toDatabaseObjectName), true, string.Empty);

            if (toDatabaseObjectName == "OBJECT_NAME")
            {
                // The calendar is built, given the database parent and desktop, then added as a
                // plugin; the attached object and record are assigned only after it is added.
                VelrinexDesktop calendarDesktop = await this.openDesktop("DESKTOP_NAME", null);
                VelrinexCalendarV2.CalendarV2 calX = new VelrinexCalendarV2.CalendarV2();
                calX.Init(this.getDesktopDatabaseParent());
                calX.Desktop = calendarDesktop;
                await calendarDesktop.addPluginWindow(calX, "PLUGIN_NAME");
                calX.AttachedObjectName = databaseName;
                calX.AttachedRecordGuid = validValues[0];
                return;
            }

            VelrinexDetailViewEx mdv = await VelrinexDetailViewEx.createView(this, tmpObjLink, false, false);
            // A null view ends the method before any event is registered.
            if (mdv == null)
            {
                return;
            }
            EventCreateObjectLink tmpEventObj = new EventCreateObjectLink(databaseName, firstValue, mdv, toDatabaseObjectName);
            // The link event is registered before the view is initialized and given its record.
            await this.getDesktopDatabaseParent().registerObjectEvent(this, tmpEventObj, "EVENT_NAME");
            mdv.initializeView();
            mdv.selectObject(databaseName, validValues[0]);
            await mdv.refresh(false);
            return;
        }

    }
}
