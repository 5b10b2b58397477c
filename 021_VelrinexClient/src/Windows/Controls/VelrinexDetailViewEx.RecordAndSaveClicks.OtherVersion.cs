/*
 * Handles the clicks for recording, importing, saving and declining in a detail view. Recording
 * asks a yes/no dialog, reads database meta values, runs a detail view on the server and shows any
 * returned view in a window. Import opens a file dialog with the view's filter. Save shows a
 * status message and keeps the dialog's answer in SaveResultFlag.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx : IDatabaseObjectContainer
{
    private async Task Record_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        var dialogResult = await this.RecordDbDetailViewYesNoDialog(false);
        // A false answer ends the click before any meta read or server call.
        if (!dialogResult)
        {
            return;
        }

        var metaName = string.Empty;
        var dbName = string.Empty;
        var tableName = string.Empty;
        var columnName = string.Empty;
        // Of the four outputs, only dbName is passed on to the new object.
        this._mMetaTableRead.ReadMetaFromMetaRecord(Constants.META_TABLE_DATABASE, out dbName, out tableName, out columnName, out metaName);
        var obj = new VelrinexObject(Constants.META_TABLE_DATABASE, Constants.META_TABLE_DATABASE, dbName, true, string.Empty);

        var resultObj = await this.Connector.ExecuteDetailViewInServerWithPossibleUiUpdate(obj);
        // Any result that is not a detail view is ignored.
        if (resultObj is VelrinexDetailViewEx mdv)
        {
            await mdv.ShowInWindow(mdv.VelrinexObject.ToString() + "", Program.Localized(this.TabCaption + ""), null);
            // Disposal waits until the awaited window call has returned.
            mdv.Dispose();
        }
    }

    private async Task Import_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        await Dialogs.FileOpen(this, this.ImportFileFilter);
    }

    public bool SaveResultFlag { get; set; }

    private async Task Save_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        this.StatusMessage(Constants.MX_LOGINGROUP_SERVICE_CALL, null, Constants.MX_LOGINNAME_DOCSAVE);
        this.SaveResultFlag = await this.RecordDbDetailViewYesNoDialog(true);
    }

    private async Task No_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        await this.DetailViewYesNoDialog();
    }
}
