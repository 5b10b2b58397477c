/*
 * Uploads an entry's pending attachments and then the entry itself to the server, and starts a
 * reset through the task runner. Attachments go up one at a time in list order. The list is
 * cleared afterwards. Only when EntryKey is non-empty is the entry content uploaded and then
 * passed with its name and content type to ExecSqlAsync("FindFiles"), after which UploadFileName
 * is cleared.
 */
using Common.Logging;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        private async Task UploadAttachmentsAsync()
        {
            var connector = this.GetServerConnector();
            // Captured once, so every attachment upload uses the values from the start of the
            // call.
            var entryKey = EntryKey;
            var entryPath = EntryFolder.Path;
            var entryContent = EntryContent;

            foreach (var attachmentObject in attachmentObjects)
            {
                await connector.UploadFileAsync(entryPath, entryContent, connector.GetContentType(attachmentObject.FileName), attachmentObject.FilePath);
            }

            // Reached only if every upload succeeded; an exception leaves all items, including
            // ones already sent, in the list.
            attachmentObjects.Clear();

            if (EntryKey != string.Empty)
            {
                await connector.UploadFileAsync("entry", entryKey, connector.GetContentType(entryPath), EntryContent);

                var fields = new cFields();
                fields.Add("name").Value = EntryKey;
                fields.Add("xml").Value = "NewResult";
                fields.Add("contenttype").Value = this.GetServerConnector().GetContentType(EntryFolder.Path);
                fields.Add("content").Value = EntryContent;

                await connector.ExecSqlAsync("FindFiles", fields);

                UploadFileName = string.Empty;
            }
        }

        private async void RunReset()
        {
            try
            {
                // A reset requested while a task is running is dropped, not queued.
                if (!TaskRunner.IsBusy)
                {
                    await TaskRunner.RunAsync(ResetAsync, true);
                }
            }
            catch (Exception ex)
            {
                // As an async void method, it logs any failure here instead of letting it
                // propagate.
                ClientLogExtensions.Log(this, ex, null, true, LogLevel.Error, "Reset failed");
            }
        }
    }
}
