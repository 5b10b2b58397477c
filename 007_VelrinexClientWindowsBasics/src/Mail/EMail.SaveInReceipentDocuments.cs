/*
 * Files a sent mail as a document for each recipient: the message is saved once to a temporary
 * .msg file, and each recipient with an e-mail address gets a record in that recipient's junction
 * table, pointing at the file and linked by the recipient's GUID. The temp file is deleted after
 * the loop, and failures are logged and shown rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Exception = System.Exception;

namespace Velrinex.Client.Windows.Basics.Mail;

public partial class EMail
{
    public async Task SaveInReceipentDocumentsAsync(MailMessage mail, IReadOnlyList<VelrinexMailReceipent> receipentsTo, List<VelrinexMailReceipent> receipentsCc, List<VelrinexMailReceipent> receipentsBcc, IServerConnector connector, string subject)
    {
        try
        {
            string tempFile = ClientMethods.GetVelrinexTempFileName(Guid.NewGuid().ToString() + ".msg");
            mail.Save(tempFile);
            try
            {
                // The mail is disposed here, so callers must not use it after this call; a failing
                // dispose is only logged, and filing goes ahead.
                mail.Dispose();
            }
            catch (Exception ex)
            {
                this.LogError(ex, "EMail-Versand");
            }

            foreach (var receipent in CombineReceipients(receipentsTo, receipentsCc, receipentsBcc).Where(r => !string.IsNullOrEmpty(r.EMail)))
            {
                var (junction, linkField) = await EMailSaveTargetManager.GetCurrentJunctionTableAndNameAsync(connector, receipent);
                // An empty table name means this recipient has no filing target, so no record is
                // written.
                if (junction != string.Empty)
                {
                    var ct = new ServerConnectorDataTable(connector, junction);
                    await ct.AddNew();
                    await ct.SetFieldValue("Betreff", subject);
                    await ct.SetFieldValue("EMailcreatedocument", false);
                    // Every record stores the same temp path, which is why the file is deleted
                    // only after all updates.
                    await ct.SetFieldValue("Objekt", tempFile);
                    await ct.SetFieldValue(linkField, receipent.GUID);
                    ct.ShowErrorMessages = false;
                    await ct.Update();
                }
            }

            Thread.Sleep(10);
            try
            {
                File.Delete(tempFile);
            }
            catch (Exception ex)
            {
                this.LogError(ex, "EMail-Versand");
            }
        }
        catch (Exception ex)
        {
            this.LogError(ex, "EMail-Versand");
            // The exception is not rethrown, so callers never see a failure.
            ClientMethods.ShowMessageBox(Program.Localized("The mail could not be filed: ") + ex.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
        }
    }
}
