/*
 * Routes two desktop actions: raising an open-object request and then closing the desktop, and
 * creating a new database object in whichever container is active. LoadBills tries a report grid
 * first, then the desktop's container or a grid's inner container, and otherwise the selected
 * group item, which is shown in an object grid.
 */
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Controls.Classes;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        private async Task ExecuteDoObject(string objectName, string guid, bool closeParent = false)
        {
            // Subscribers are told before the close, while the desktop is still open.
            this.desktopMenuDoObjectHandler?.Invoke(this, new DesktopDoObject(objectName, guid));
            await this.CloseDesktop(this.Desktop, false, true);

            // The second close reads this.Desktop again, after the first close has run.
            if (closeParent)
                await this.CloseDesktop(this.Desktop, false, true);
        }

        private async Task LoadBills(EditOptions editOptions)
        {
            if (this.Desktop == null)
                return;

            var cont = this.Desktop as IDatabaseObjectContainer;

            if (cont != null)
            {
                // A report grid takes precedence and always ends here, even when its content is
                // not a VelrinexGrid.
                if (this.ReportGrid != null)
                {
                    var reportGrid = this.ReportGrid.Content as VelrinexGrid;

                    if (reportGrid != null)
                        reportGrid.NewDatabaseObject(editOptions);

                    return;
                }

                var grid = cont as VelrinexGrid;

                // A grid that wraps another container passes the request on to that inner
                // container.
                if (grid?.ObjectContainer != null)
                    cont = grid.ObjectContainer;

                await cont.NewDatabaseObject(editOptions);
                return;
            }

            // A missing selection, or a child that is not a VelrinexObject, ends the call here.
            var selectedItem = this.GroupStack.SelectedGroupItem?.Child as VelrinexObject;

            if (selectedItem == null)
                return;

            var menu = this.Desktop as DesktopMenu;

            // Only a menu desktop records the trimmed title with the item before the item is
            // shown.
            if (menu != null)
                menu.AddItem(this.Title.Text.Trim(), selectedItem);

            await this.ShowObjectGridAsync(selectedItem, true);
        }
    }
}
