/*
 * Builds outgoing mails and the mail jobs the server runs for them, and formats mail address lists
 * for display. The SetMailAdress methods either keep an address on the instance (MailAdress,
 * serverConnector) or send the server a mail job keyed to the current user's token row. SendMail
 * then reads that stored MailAdress and chooses between two routes: the attachment transport,
 * which uploads file contents, and a server mail job, which lists file names. Recipients whose
 * address or GUID is missing are looked up through the settings' mail table, and the static
 * EMailAccounts list is disconnected and emptied as one step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Net;
using Limilabs.Client.SMTP;
using Newtonsoft.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Basics.Mail {
  public partial class EMail {

    /// <summary>
    /// Fills the To, Cc and Bcc lists of emr from ';'-separated strings and stamps created and
    /// changed with the current time. Empty input strings add nothing, but empty entries inside a
    /// string are kept, so "a@x;;b@x" adds three entries, the middle one empty.
    /// </summary>
    private static void AddRecipients(string mailTo, string mailCc, string mailBcc, PerformJobMailreceipent emr) {
      string[] mailAdresses;
      if (mailTo.Length > 0) {
        mailAdresses = mailTo.Split(';', StringSplitOptions.None);
        foreach (var mailAdress in mailAdresses) {
          emr.mailto.Add(mailAdress);
        }
      }
      if (mailCc.Length > 0) {
        mailAdresses = mailCc.Split(';', StringSplitOptions.None);
        foreach (var mailAdress in mailAdresses) {
          emr.mailcc.Add(mailAdress);
        }
      }
      if (mailBcc.Length > 0) {
        mailAdresses = mailBcc.Split(';', StringSplitOptions.None);
        foreach (var mailAdress in mailAdresses) {
          emr.mailbcc.Add(mailAdress);
        }
      }
      emr.created = DateTime.Now;
      emr.changed = DateTime.Now;
    }

    /// <summary>
    /// Send mail to custom address of record defined by guid/objectname
    /// </summary>
    public async Task SetMailAdressOnly(IServerConnector connector, string objectName, string guid, string mailAdress) {
      var workAB = new List<WorkAB>();
      var ab = new WorkAB();
      ab.guidValue = guid;
      ab.objectName = objectName;
      workAB.Add(ab);

      var emr = new PerformJobMailreceipent();
      emr.mailto.Add(mailAdress);
      emr.mailObject = "Velrinex";
      emr.type = "Address";

      var mp = new VelrinexPerformjob();
      mp.ObjectName = "token";
      // A remote server gets an equality filter and localhost gets a function-call form. In both,
      // apostrophes in the user name are doubled, so O'Neil becomes 'O''Neil'.
      if (!this.serverConnector.IsLocalHost) {
        mp.WhereCondition = "username = '" + this.serverConnector.LoginData.Username?.Replace("'", "''") + "'";
      } else {
        mp.WhereCondition = "username('" + this.serverConnector.LoginData.Username?.Replace("'", "''") + "')";
      }

      mp.MailReceipent = emr;

      await serverConnector.MailPerformJob(mp);
    }

    /// <summary>
    /// Only stores the connector and address; nothing is sent. The address is read later by
    /// GetMails during SendMail.
    /// </summary>
    public void SetMailAdress(IServerConnector connector, string eMailAdress) {
      var mailAdress = eMailAdress;
      this.serverConnector = connector;
      this.MailAdress = mailAdress;
    }

    /// <summary>
    /// Send mail to custom address defined by guid/objectname in defined fieldname
    /// </summary>
    public async Task SetMailAdress(IServerConnector connector, string objectName, string guid, string fieldName) {
      DataJb jobData = new();
      var mf = new VelrinexField(objectName, fieldName);
      bool hasMailField = await serverConnector.ExistsFieldInDatabaseObject(objectName, fieldName);
      if (hasMailField) {
        var workAB = new List<WorkAB>();
        var ab = new WorkAB();
        ab.guidValue = guid;
        ab.objectName = objectName;
        workAB.Add(ab);

        var mp = new VelrinexPerformjob();
        mp.ObjectName = "token";
        if (!this.serverConnector.IsLocalHost) {
          mp.WhereCondition = "username = '" + this.serverConnector.LoginData.Username?.Replace("'", "''") + "'";
        } else {
          mp.WhereCondition = "username('" + this.serverConnector.LoginData.Username?.Replace("'", "''") + "')";
        }
        // Rather than carrying an address, the job names the table, record GUID and field, from
        // which the mail address is taken.
        mp.MailFieldName = fieldName;
        mp.MailTable = objectName;
        mp.MailGuid = guid;

        await serverConnector.MailPerformJob(mp);
      }
    }

    /// <summary>
    /// Same as the full overload with createDocument set to false.
    /// </summary>
    public async Task<bool> SendMail(IServerConnector connector, string objectName, string guid, string subject, string body, string plainBody, bool isHtml, List<MailAttachment> attachments, bool showError) {
      return await SendMail(connector, objectName, guid, subject, body, plainBody, isHtml, attachments, showError, false);
    }

    /// <summary>
    /// Collects image sources for HTML bodies only; a plain body returns an empty list.
    /// </summary>
    private List<string> ExtractImageSources(string body, bool isHtml) {
      var fileNames = new List<string>();
      if (isHtml) {
        var startPos = body.IndexOf("src=\"file:///", StringComparison.Ordinal);
        while (startPos >= 0) {
          // Each entry runs from three characters past one match up to the start of the next
          // match. Matches at 10 and 50 give Substring(13, 37). The last match has no following
          // match, so it adds nothing and ends the loop.
          var endPos = body.IndexOf("src=\"file:///", startPos + 3, StringComparison.Ordinal);
          if (endPos >= 0) {
            fileNames.Add(body.Substring(startPos + 3, endPos - startPos - 3));
            startPos = body.IndexOf("src=\"file:///", endPos + 3, StringComparison.Ordinal);
          } else {
            startPos = -1;
          }
        }
        // The second pass works the same way on the shorter pattern with an offset of two, and
        // leaves out entries whose first character is a backslash.
        startPos = body.IndexOf("src=\"/", StringComparison.Ordinal);
        while (startPos >= 0) {
          var endPos = body.IndexOf("src=\"/", startPos + 2, StringComparison.Ordinal);
          if (endPos >= 0) {
            var sourceName = body.Substring(startPos + 2, endPos - startPos - 2);
            if (!sourceName.Substring(0, 1).Equals("\\")) {
              fileNames.Add(sourceName);
            }
            startPos = body.IndexOf("src=\"/", endPos + 2, StringComparison.Ordinal);
          } else {
            startPos = -1;
          }
        }
      }
      return fileNames;
    }

    /// <summary>
    /// Returns true whenever no exception escapes. The attachments argument is enumerated directly,
    /// so it must not be null.
    /// </summary>
    public async Task<bool> SendMail(IServerConnector connector, string objectName, string guid, string subject, string body, string plainBody, bool isHtml, List<MailAttachment> attachments, bool showError, bool createDocument) {
      string cleanBody = this.ClearBody(connector, body);
      string cleanPlainBody = this.ClearBody(connector, plainBody);
      // Image sources are taken from the raw body, before ClearBody.
      List<string> filenames = this.ExtractImageSources(body, isHtml);
      // Internal route: the contents of each embedded image and each attachment are read and sent
      // along with the mail. Any file for which FGetFile returns null is dropped without notice.
      if (this.IsInternalEmailSendingPossible(connector)) {
        IActiveClientInfo smtpServer = connector.GetActiveClientData();
        List<EMailAttachment> objAEMailAttachment = new List<EMailAttachment>();
        foreach (string filename in filenames) {
          byte[]? fileContent = await connector.FGetFile(filename);
          if (fileContent != null) {
            objAEMailAttachment.Add(new EMailAttachment(Guid.NewGuid(),filename,fileContent));
          }
        }

        foreach (var attachment in attachments) {
          byte[]? fileContent = await connector.FGetFile(attachment.File);
          if (fileContent != null) {
            objAEMailAttachment.Add(new EMailAttachment(Guid.NewGuid(), attachment.File, fileContent));
          }
        }

        EMailXmlJson objEMailXmlJson = new EMailXmlJson();
        objEMailXmlJson.Subject = subject;
        objEMailXmlJson.Body = cleanBody;
        objEMailXmlJson.MailFrom = connector.GetActiveClientData().EMail;
        objEMailXmlJson.AlternateView = cleanPlainBody;
        // The Error flag is set to "1" only when showError is true; otherwise it is left unset.
        if (showError) {
          objEMailXmlJson.Error = "1";
        }

        objEMailXmlJson.MailToNamedRecipient = objEMailXmlJson.MailTo;

        var result = serverConnector.EmTransAttachments(DemXmlTransport.Create(objEMailXmlJson), objAEMailAttachment.ToArray());
      } else {
        // Server route: recipients come from the stored MailAdress, and only file names are
        // passed, not their contents.
        try {
          var allMails = await GetMails(connector, null, null);
          var mailList = new List<VelrinexMailReceipent>();
          if (allMails != null) {
            foreach (var mail in allMails) {
              var emr = new VelrinexMailReceipent();
              // A recipient defaults to type "W" and becomes type "C" with address and GUID once
              // GetMails supplies an address.
              emr.mailType = "W";
              emr.isuppress = 0;
              if (mail.Item1 != null) {
                emr.EMail = mail.Item1;
                emr.GUID = mail.Item2;
                emr.mailType = "C";
              }
              mailList.Add(emr);
            }
          }
          var files = new List<string>();
          foreach (var attachment in attachments) {
            files.Add(attachment.File);
          }
          foreach (var fileName in filenames) {
            files.Add(fileName);
          }

          // Every call gets a new report GUID, so two sends never share one.
          var reportIdGuid = Guid.NewGuid().ToString();
          var mailJson = new EMailJson() {
            Mails = mailList,
            Subject = subject,
            Body = WebUtility.HtmlEncode(cleanBody),
            Attachments = files,
            Silent = 0,
            SaveEMail = createDocument,
            Async = 1,
            AlternateViews = new List <EMailView>(){ new EMailView() { MimeType = "text/plain", Content = WebUtility.HtmlEncode(cleanPlainBody) } },
            AttachActive = false,
            ReportIDGUID = reportIdGuid
          };

          await connector.MailPerformJob(mailJson);
        } catch (Exception ex) {
          this.LogError(ex, "E-Mail Transport Service");
          throw;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns false on any exception after logging it. To, Cc and Bcc are flattened into one Mails
    /// list in that order, and attachments are passed by file name only.
    /// </summary>
    public async Task<bool> SendMail(IServerConnector connector, object fromEMailGuid, bool isForwarded, List<VelrinexMailReceipent> receipentsTo, List<VelrinexMailReceipent> receipentsCc, List<VelrinexMailReceipent> receipentsBcc, string subject, string body, string plainBody, bool isHtml, List<MailAttachment> attachments, bool showError, bool createDocument) {
      try {
        var reportIdGuid = Guid.NewGuid().ToString();
        var cleanBody = ClearBody(connector, body);
        var cleanPlainBody = ClearBody(connector, plainBody);
        var jsonEmails = new List<VelrinexMailReceipent>();
        foreach (var receipent in receipentsTo) {
          // A recipient missing either its address or its GUID is looked up. The lookup writes
          // LastName and GUID onto the same object, and the tuple it returns is not used here.
          if (string.IsNullOrEmpty(receipent.EMail) || string.IsNullOrEmpty(receipent.GUID)) {
            await GetReceipientNameAndAddress(connector, receipent);
          }
          jsonEmails.Add(receipent);
        }

        foreach (var receipent in receipentsCc) {
          if (string.IsNullOrEmpty(receipent.EMail) || string.IsNullOrEmpty(receipent.GUID)) {
            await GetReceipientNameAndAddress(connector, receipent);
          }
          jsonEmails.Add(receipent);
        }
        foreach (var receipent in receipentsBcc) {
          if (string.IsNullOrEmpty(receipent.EMail) || string.IsNullOrEmpty(receipent.GUID)) {
            await GetReceipientNameAndAddress(connector, receipent);
          }
          jsonEmails.Add(receipent);
        }

        var files = new List<string>();
        foreach (var attachment in attachments) {
          files.Add(attachment.File);
        }
        var mailJson = new EMailJson() {
          Account = !connector.IsLocalHost ? " AND Username = '" + connector.LoginData.Username?.Replace("'", "''") + "'" : "WHERE Username('" + connector.LoginData.Username?.Replace("'", "''") + "')",
          Mails = jsonEmails,
          Subject = subject,
          Body = WebUtility.HtmlEncode(cleanBody),
          ObjectName = "",
          ObjectGUID = "",
          Attachments = files,
          Silent = 0,
          Async = 1,
          AlternateViews = new List<EMailView>() { new EMailView() { MimeType = "text/plain", Content = WebUtility.HtmlEncode(cleanPlainBody) } },
          AttachActive = false,
          ReportIDGUID = reportIdGuid
        };

        var isSendSuccessful = connector.GetData<BooleanResult>(PerformMethod.POST, connector.BaseUrl, "/api/Mail/PerformAsyncMail", mailJson);
      } catch (Exception ex) {
        this.LogError(ex, "E-Mail Transport Service");
        return false;
      }

      return true;
    }

    /// <summary>
    /// Decides whether the sent mail becomes a document, then creates it through CreateDocument.
    /// </summary>
    private async Task SaveJournalEMail(IServerConnector connector, string? subject, IReadOnlyList<VelrinexMailReceipent> receipentsTo,
      List<VelrinexMailReceipent> receipentsCc, List<VelrinexMailReceipent> receipentsBcc,
      MailMessage mail) {
      var createDocument = true;
      var settings = await MainClass.GetSettings();
      // When EMailCreateDocumentWithThreadOnly is on, a document is made only if the subject
      // contains '[' directly followed by a digit. "Re: [123] Offer" qualifies. In "[x] [4]", the
      // scan moves past the first '[' and finds the second. A null or empty subject, or a '[' at
      // the very end, does not qualify.
      if (settings != null && settings.EMailCreateDocumentWithThreadOnly) {
        int searchPos = subject != null ? (!string.IsNullOrEmpty(subject) ? 0 : -1) : -1;
        bool foundThread = false;
        if (searchPos >= 0) {
          while (searchPos >= 0) {
            var pos = subject.IndexOf("[", searchPos, StringComparison.Ordinal);
            if (pos >= 0 && pos < subject.Length - 1) {
              pos++;
              var charValue = subject[pos];
              if (char.IsNumber(charValue)) {
                foundThread = true;
                break;
              }

              searchPos = pos;
            } else {
              break;
            }
          }
        }

        if (!foundThread) {
          createDocument = false;
        }
      }

      // If settings are null, the thread check is skipped, so a document is requested with a null
      // link name.
      await CreateDocument(connector, mail, subject, settings?.EMailSentLinkname, createDocument);
    }

    /// <summary>
    /// Returns null when settings are missing, when the recipient already has both an address and a
    /// GUID, or when the lookup does not succeed.
    /// </summary>
    private static async Task<Tuple<string, string>> GetReceipientNameAndAddress(IServerConnector connector, VelrinexMailReceipent emr) {
      await MainClass.GetSettings();
      if (MainClass.Settings is null) {
        return null;
      }
      if (string.IsNullOrEmpty(emr.EMail) || string.IsNullOrEmpty(emr.GUID)) {
        var emailWhereCondition = JsonConvert.SerializeObject(new { EMail = emr.EMail });
        var emailDetailReport = new Types.Report();
        emailDetailReport.ObjectName = MainClass.Settings.EMailTableName;
        emailDetailReport.Modules = new[] { "Global", Types.Record.Detail};
        emailDetailReport.ReportType = Types.Report.EMailSetMailInfo;
        emailDetailReport.HideControls = 1;
        var json = JsonConvert.SerializeObject(emailDetailReport);
        int openDialog = connector.OpenDialog(json);

        int rowCount = await connector.GetData1<int>("Email", "COUNT(EMail", "EMail", emr.EMail);

        // The name and GUID are fetched only when exactly one row matches the address; none or
        // several matches leave emr unchanged.
        if (rowCount == 1) {
          var map = new Velrinex.Database.Types.VelrinexWhereCondition();
          map.AddCondition("EMail", "=", "'"+ emr.EMail?.Replace("'", "''") +"'");
          var jsonMap = JsonConvert.SerializeObject(map);
          var fromName = await connector.GetData1<string>("Email", "Contact", jsonMap);

          if (fromName != null) {
            emr.LastName = fromName;
            // LastName is set as soon as a contact name is found, even if the GUID lookup then
            // returns null.
            var keyGuid = await connector.GetData1<string>(MainClass.Settings.EMailTableName, "Guid", jsonMap);
            if (keyGuid != null) {
              emr.GUID = keyGuid;
              return Tuple.Create(fromName, keyGuid);
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Null lists are skipped, and the result keeps the order To, Cc, Bcc.
    /// </summary>
    private static IEnumerable<VelrinexMailReceipent> CombineReceipients(IReadOnlyList<VelrinexMailReceipent> receipentsTo, List<VelrinexMailReceipent> receipentsCc, List<VelrinexMailReceipent> receipentsBcc) {
      var receipents = new List<VelrinexMailReceipent>();
      if (receipentsTo != null) {
        receipents.AddRange(receipentsTo);
      }
      if (receipentsCc != null) {
        receipents.AddRange(receipentsCc);
      }
      if (receipentsBcc != null) {
        receipents.AddRange(receipentsBcc);
      }
      return receipents;
    }

    /// <summary>
    /// Reset EMailAccounts
    /// </summary>
    public static void DisconnectEMailAccounts() {
      // Disconnects every account before clearing the static list, so no account is left connected
      // after being removed.
      foreach (var mailAccount in EMailAccounts) {
        mailAccount.Disonnect();
      }
      EMailAccounts.Clear();
    }

    /// <summary>
    /// Entries with an empty address are skipped, and the rest are joined with MainClass.Separator.
    /// For example, "a@x", "" and "b@x" give "a@x", the separator, then "b@x". It returns null, not
    /// empty text, when nothing remains.
    /// </summary>
    public static string GetMailTextFromMailAdresses(IList<Limilabs.Mail.Headers.MailBox>? al) {
      var text = string.Empty;
      if (al != null) {
        foreach (var ma in al.Where(a => !string.IsNullOrEmpty(a.Address))) {
          if (text.Length > 0) {
            text += MainClass.Separator;
          }

          var mailAdress = ma;
          text += mailAdress.Address;
        }
      }

      if (text.Length == 0) {
        text = null;
      }

      return text;
    }

    /// <summary>
    /// Unlike the MailBox overload, this one does not skip empty addresses. It removes angle
    /// brackets, so "&lt;a@x&gt;" becomes "a@x". A null or empty list gives null.
    /// </summary>
    public static string GetMailTextFromMailAdresses(IList<Limilabs.Mail.Headers.MailAddress> al) {
      string text = string.Empty;
      if (al != null) {
        foreach (var ma in al) {
          if (text.Length > 0) {
            text += MainClass.Separator;
          }

          var mailAdress = ma;
          text += mailAdress.Address.Replace("<", string.Empty).Replace(">", string.Empty);
        }
      }

      if (text.Length == 0) {
        text = null;
      }

      return text;
    }

    /// <summary>
    /// The body as it is sent: a missing body becomes empty text.
    /// </summary>
    private string ClearBody(IServerConnector connector, string body) {
      return body ?? string.Empty;
    }

    /// <summary>
    /// The addresses this mail goes to (MailAdress, separated by ';'), each with the GUID of the
    /// record of the given object they belong to; null when the mail has none.
    /// </summary>
    private Task<List<Tuple<string, string>>> GetMails(IServerConnector connector, string objectName, string guid) {
      // For example, " a@x ; ;b@x" gives (a@x, guid) and (b@x, guid); blank entries are dropped
      // and the rest are trimmed.
      if (string.IsNullOrEmpty(MailAdress)) {
        return Task.FromResult<List<Tuple<string, string>>>(null);
      }
      return Task.FromResult(MailAdress.Split(';').Where(a => a.Trim().Length > 0).Select(a => Tuple.Create(a.Trim(), guid)).ToList());
    }

    /// <summary>
    /// Chooses the route used by SendMail.
    /// </summary>
    public bool IsInternalEmailSendingPossible(IServerConnector connector) {
      if (string.IsNullOrEmpty(connector.BaseUrl.ToLower())) {
        return false;
      }
      var lowerPath = Path.GetPathRoot(Environment.CurrentDirectory).ToLower();
      if (lowerPath.Contains("192.168.") || lowerPath.Contains(".local")) {
        return true;
      }
      return false;
    }

  }
}
