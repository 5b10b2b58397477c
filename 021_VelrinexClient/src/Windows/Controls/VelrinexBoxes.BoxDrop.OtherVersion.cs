/*
 * Links database records to a box, opens the desktop menu for it and takes files dropped on it.
 * LoadDesktopMenu fetches the menu and tags the menu's desktop with this box, and the desktop
 * event handler acts only when that tag names a box with this id, passing the chosen object and
 * action to Action. Dropped file names are read in one of two ways and passed to
 * VelrinexDesktop.DropFile.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexBoxes : IDatabaseObjectContainer
    {
        public sealed partial class Box : Border
        {
            public void AttachObject(string databaseObjectName, string recordGuid)
            {
                // Removes any existing link for this box, object id and record before the new row
                // is written.
                connector.Delete("", id, connector.GetObjectId(databaseObjectName), recordGuid);

                var dbUpdate = new cFields();
                dbUpdate.set("box", id);
                dbUpdate.set("", "");
                dbUpdate.set("", connector.GetObjectId(databaseObjectName));
                dbUpdate.set("", recordGuid);
                connector.Update("", dbUpdate);
            }

            private async Task LoadDesktopMenu()
            {
                // The handler is attached only when no menu was held before, so reloading an
                // existing menu does not add a second subscription.
                if (menu == null)
                {
                    menu = await desktop.GetMenu();
                    if (menu != null)
                        menu.desktop.DesktopMenuDoObject += Desktop_DesktopMenuDoObject;
                }
                else
                {
                    menu = await desktop.GetMenu();
                }

                // The tag is set on every load that returns a menu so the handler can tell which box opened the menu.
                if (menu != null)
                    menu.desktop.tag = this;
            }

            private void Desktop_DesktopMenuDoObject(object sender, DesktopDoObject e)
            {
                // Every subscribed box receives this event, so the tag set in LoadDesktopMenu and
                // the id check let only the box that opened the menu run the action.
                if (!(sender is VelrinexDesktop desktop && desktop.tag is Box box))
                    return;

                if (this.id != box.id)
                    return;

                try
                {
                    Action(e.databaseObject, e.desktopAction);
                }
                catch (Exception ex)
                {
                    Logging.LogException(this, ex, nameof(Desktop_DesktopMenuDoObject), Logging.LogType.Error);
                    VelrinexMessageBox.Show(Language.Error + ex.Message, DialogButtons.Ok, null,
                        MessageBoxImage.None, null, null, null, null, null, false);
                }
            }

            private async void MotionBox_Drop(object sender, DragEventArgs e)
            {
                StringCollection fileNames;

                // With customDrop the names come from VelrinexDesktop.GetFileNames; otherwise the
                // standard file drop list is read.
                if (customDrop)
                    fileNames = VelrinexDesktop.GetFileNames(e);
                else
                    fileNames = ((DataObject)e.Data).GetFileDropList();

                await VelrinexDesktop.DropFile(this, fileNames, customDrop);
                // Set only after DropFile has finished.
                e.Handled = true;
            }
        }
    }
}
