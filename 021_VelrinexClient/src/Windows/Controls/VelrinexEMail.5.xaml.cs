using System;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexEMail.xaml
    /// </summary>
    public partial class VelrinexEMail
    {
        /// <summary>
        /// Looks up the record whose MailGuid equals guid and adds it to the message, linked by its
        /// Id when the Attachments flag is set, otherwise as a detailed attachment. Nothing is
        /// added when no row matches.
        /// </summary>
        private async Task SaveNewEMailAsync(string guid, string databaseObjectName)
        {
            try
            {
                ServerConnectorDataTable dataTable;
                // Later reads go by position in this list, so reordering or inserting a name
                // changes which field each index reads, for example 6 is Attachments and 7 is Id.
                var fieldNames = new cFieldNames
                {
                    "InReplyToMail",
                    "Subject",
                    "Content",
                    "Recipients",
                    "Sender",
                    "MailHeader",
                    "Attachments",
                    "Id",
                    "Date",
                    "MailFolder"
                };
                var filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison("MailGuid", eFieldComparison.Equal, (object) guid));
                dataTable = new ServerConnectorDataTable(eMailHost.ServerConnector, databaseObjectName, fieldNames);
                await dataTable.Open(filter, null);
                if (dataTable.RowCount > 0)
                {
                    // Only the first row's values are read, so a guid matching several rows uses
                    // the first one returned.
                    if (dataTable.Fields.Item(fieldNames[6]).ValueBool)
                    {
                        AddLinkedAttachment(dataTable.Fields.Item(fieldNames[7]).Value);
                    }
                    else
                    {
                        var name = dataTable.Fields.Item(fieldNames[7]).Value.ToString();
                        AttachDocument(guid, databaseObjectName, name,
                            dataTable.Fields.Item(fieldNames[0]).ValueInt,
                            dataTable.Fields.Item(fieldNames[1]).Value,
                            dataTable.Fields.Item(fieldNames[2]).ValueBool,
                            dataTable.Fields.Item(fieldNames[3]).ValueBool,
                            dataTable.Fields.Item(fieldNames[4]).ValueBool,
                            dataTable.Fields.Item(fieldNames[5]).Value,
                            dataTable.Fields.Item(fieldNames[7]).Value,
                            dataTable.Fields.Item(fieldNames[8]).Value,
                            dataTable.Fields.Item(fieldNames[9]).Value);
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure, including a failed select, is logged and reported here rather
                // than passed to the caller.
                DebugWriter.ShowErrorLog(this, exception, nameof(SaveNewEMailAsync));
                VelrinexMessageBox.Show(Properties.Resources.ErrorSaveNewEMail, DialogButtons.Ok, null,
                    MessageBoxImage.None, null, null, null, null, null, false);
            }
        }
    }
}
