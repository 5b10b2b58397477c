/*
 * Maps unmodified Return, Insert and Delete keys to editing, adding and deleting the selected
 * entry. Deletion collects the selected ids and asks for confirmation. It then opens a
 * server-backed table filtered on the first selected id, deletes the matching rows and refreshes
 * the list. Failures are logged and shown to the user instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Velrinex.Types;
using Velrinex.Forms;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexBoxes.xaml
    /// </summary>
    public partial class VelrinexBoxes : UserControl, IDatabaseObjectContainer, IDesktop, IDisposable
    {
        /// <summary>
        /// Execute keydown events for editing, adding and deleting.
        /// </summary>
        /// <param name="e"></param>
        private async void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Only keys pressed without Shift, Ctrl, Alt or Windows are handled, so modified
            // combinations pass through.
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                if (e.Key == Key.Return)
                {
                    await Edit(null);
                    e.Handled = true;
                }
                else if (e.Key == Key.Insert)
                {
                    await AddNew();
                }
                else if (e.Key == Key.Delete)
                {
                    await Delete();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Delete the selected entry after confirmation and refresh the list.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> Delete()
        {
            List<string> selectedIds = GetSelectedIds();
            if (selectedIds.Count > 0)
            {
                // Any answer other than Yes, including No or Cancel, returns false before anything
                // is sent to the server.
                if (VelrinexMessageBox.Show(Orbit.Nineteenth, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
                    return false;

                try
                {
                    var dataTable = new ServerConnectorDataTable(class_db, NameLookup.GetString(76582));
                    var filter = new cFilter();
                    // The filter tests one field for equality with the first selected id.
                    filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17076), eFieldComparison.Equal, selectedIds[0]));
                    await dataTable.Open(filter, null);
                    // Rows are deleted only if the filtered open returned any, and the values of
                    // the filtered column are passed as the keys to delete.
                    if (dataTable.Table.Rows.Count > 0)
                        await dataTable.DeleteAsync(dataTable.Columns[NameLookup.GetString(17076)].Values);
                    // The list is reloaded so the removed entry disappears; this also runs when no
                    // row matched.
                    await RefreshAsync();
                    return true;
                }
                catch (Exception exception)
                {
                    // The error is logged and shown in a message box, then execution falls through
                    // to return false.
                    ErrorLogger.Log(this, exception, NameLookup.GetString(77510));
                    VelrinexMessageBox.Show(string.Format(Orbit.Twentieth, exception.Message), DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                }
            }
            return false;
        }
    }
}
