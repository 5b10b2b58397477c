/*
 * Reloads the desktop menu's "topmenu" search records into the tree view, either when asked or
 * when a database-object change event names "desktopaction", with an optional exact key filter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für DesktopMenu.xaml
    /// </summary>
    public partial class DesktopMenu : UserControl, Forms.IDesktop
    {

        public async void OnAfterDatabaseObjectChanged(IAfterDatabaseObjectChangedEventArgs e)
        {

            string projectkey = e.DatabaseObjectName;

            // The name match ignores case, so "DesktopAction" also triggers a reload.
            if(string.Equals(projectkey, "desktopaction", StringComparison.OrdinalIgnoreCase))
            {
                await doSearchIcons();
            }
            

        }
        public async Task doSearchIcons(string filtertext=null)
        {
            IconList.Items.Clear();
            var os = new ObjectSearchHelper();

            var osr = await os.getObjectSearchRecordsOfType("topmenu");

            
            // A null filter keeps every record; otherwise only records whose key equals the text
            // exactly remain.
            if(filtertext!=null)
            {
                osr = osr.Where(osr=>osr.Key==filtertext).ToList();
            }

            // Replacing ItemsSource rebinds the tree view to the fresh list.
            ObjectSearchTreeView.ItemsSource = osr;
        }
    }
}
