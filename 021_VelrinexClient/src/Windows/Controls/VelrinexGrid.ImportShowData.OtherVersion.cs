/*
 * Loads one saved record for this grid's table from the server by its guid, then hands it to the
 * grid on the UI thread. Also opens the grid's document, asking first whether to use document
 * management when the table matches a fixed name.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexGrid
    {
        public async Task Import(string guid)
        {
            var updater = new FilterSelectionUpdater();
            updater.Grid25 = this;
            // The updater holds both the grid and a server table that reads two fields.
            updater.DataTable = new ServerConnectorDataTable(ViewTable.ServerConnector, "exp_cControls", new cFieldNames { "unreadable_9348", "unreadable_6404" });

            var filter = new cFilter();
            // All three conditions are joined with AND: this grid's table index, a fixed field
            // value, and the given guid.
            filter.Comparisons.Add(new cFilterComparison("unreadable_17108", eFieldComparison.Equal, ViewTable.ServerConnector.GetTableIdx(ViewTable.TableName)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "unreadable_17088", eFieldComparison.Equal, "unreadable_17182"));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "idx_cControls", eFieldComparison.Equal, guid));

            await updater.DataTable.Select(filter, null);

            // Awaiting the dispatcher operation waits until ApplySavedFilter has run on the UI
            // thread.
            await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(updater.ApplySavedFilter), Array.Empty<object>());
        }

        public async Task ShowData()
        {
            // Both the base table name and the table's own name are checked.
            if (!string.Equals(ViewTable.ServerConnector.GetBaseTableName(ViewTable.TableName), "unreadable_17046")
                && !string.Equals(ViewTable.TableName, "unreadable_17046"))
            {
                OpenDocument();
                return;
            }

            var xx = MessageBox.Show(ControlsResources.QuestionUploadNewFileToDms, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, null, true);
            // Cancel leaves everything unchanged.
            if (xx == System.Windows.MessageBoxResult.Yes)
                await DocumentManagement.Library.OpenDocument(DocumentManagementDocumentIdx, DocumentManagement.OpenDocumentDownloadType.DownloadAndCopyToClipboard, false, "", "");
            else if (xx == System.Windows.MessageBoxResult.No)
                OpenDocument();
        }

    }
}
