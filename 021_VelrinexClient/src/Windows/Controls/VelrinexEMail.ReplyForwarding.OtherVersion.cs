/*
 * Builds the reply or forward form for an existing e-mail, loads a stored mail record by guid to
 * attach it, and replaces the body text. StartReplyForwarding fills the subject, the To/CC/BCC
 * boxes, the attachments and the body, then inserts a header block built from the original
 * message, keeping the control busy until it finishes or throws. SaveNewEMailAsync reads one
 * record through a server connector table filtered by guid and passes its fields to one of two
 * attachment paths. CloseMe finds the hosting desktop, falling back to the one
 * StartReplyForwarding stored in Tag, and asks it to remove this control.
 */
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
        /// Fields are read by their index in fieldNames, so reordering that list changes which
        /// value reaches which argument; any exception is logged and shown in a message box, not
        /// rethrown.
        /// </summary>
        private async Task SaveNewEMailAsync(string guid, string databaseObjectName)
        {
            try
            {
                ServerConnectorDataTable dataTable;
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
                // When no row matches the guid, the method returns without attaching anything.
                if (dataTable.RowCount > 0)
                {
                    // The index 6 value chooses the path: true adds a linked attachment from the
                    // index 7 value, false uses that same value as the name passed to
                    // AttachDocument.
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
                DebugWriter.ShowErrorLog(this, exception, nameof(SaveNewEMailAsync));
                VelrinexMessageBox.Show(Properties.Resources.ErrorSaveNewEMail, DialogButtons.Ok, null,
                    MessageBoxImage.None, null, null, null, null, null, false);
            }
        }

		/// <summary>
		/// The finally block runs SetBusy(false) even when a step throws.
		/// </summary>
		public void StartReplyForwarding(VelrinexDesktop saw, IServerConnector connector, EMail eMail, DateTime receivedDate, string subject, EContentType contentType, string content,
			List<EMailAdress> originalTo,
			List<EMailAdress> to,
			List<EMailAdress> cc,
			List<EMailAdress> bcc,
			List<EMailAttachment> emailAttachments,
			bool replyAll,
			bool bForwarding)
		{
			try
			{
				SetBusy(true);
				ContentType = contentType;
				HideButtons();
				IsReplyMode = true;
				ClearAttachments();
				// Tag keeps the desktop so CloseMe can still reach it when FindParent returns
				// null.
				Tag = saw;

				email = eMail;
				bodyText = string.Empty;

				// The sender label and the reply-all filter below read these two snapshots.
				activeClientInfo = connector.GetActiveClientData();
				activeUserInfo = connector.GetActiveUserData();

				TextBoxSubject.Text = BasicResources.MAILSUBJECTTITLE + ": " + subject;
				ClearRecipients();

				// Content
				toBox = new VelrinexEMailBox(Desktop.Connector);
				GridSendTo.Children.Add(toBox);
				Grid.SetColumn(toBox, 1);
				LabelSendTo.Visibility = Visibility.Collapsed;
				toBox.Margin = new Thickness(2);
				List<VelrinexMailReceipent> recp = new List<VelrinexMailReceipent>();
				IsForwarded = bForwarding;
				// When forwarding, the To box stays empty; on reply it gets the to list, and with
				// replyAll it is set again from originalTo minus the active user's address.
				if(bForwarding==false)
				{
					recp.AddRange(to.Select(x => x.ToMailReceipent()));
					toBox.SetEMails(recp);

					recp = new List<VelrinexMailReceipent>();
					if (replyAll)
					{
						recp.AddRange(originalTo.Where(x => x.Address != activeUserInfo.EMail).Select(x => x.ToMailReceipent()));
						toBox.SetEMails(recp);
					}
				}
				LabelSendFrom.Text = activeClientInfo.EMail;


				// CC
				LabelSendCC.Text = ": ";
				ccBox = new VelrinexEMailBox(Desktop.Connector);
				GridCC.Children.Add(ccBox);
				Grid.SetColumn(ccBox, 1);
				ccBox.Margin = new Thickness(2);
				// CC recipients are copied only for reply-all, while BCC below is always copied.
				if(replyAll)
				{
					recp = cc.Select(x => x.ToMailReceipent()).ToList();
					ccBox.SetEMails(recp);
				}

				// BCC
				LabelSendBCC.Text = ": ";
				bccBox = new VelrinexEMailBox(Desktop.Connector);
				GridBCC.Children.Add(bccBox);
				Grid.SetColumn(bccBox, 1);
				bccBox.Margin = new Thickness(2);
				recp = bcc.Select(x => x.ToMailReceipent()).ToList();
				bccBox.SetEMails(recp);

				// Body
				if(emailAttachments!=null)
				{
					foreach (var att in emailAttachments)
					{
						FileToAttachment(att.Name, att.SizeBytes, att.Reference, att.EVersionStatus, att.Mitarbeiter, att.IsInline, att.IsLinked, att.IsReadOnly, att.ContactClass, att.ContactKey, att.Reference2, att.AttributValues);
					}
				}

				// The editor is set up from the connector before any content is assigned to it.
				InitializeRtfBox(connector);


				// RTF content is assigned as is; other content goes in as HTML when IsHTML accepts
				// it, otherwise as plain text.
				if (contentType == EContentType.RTF)
				{
					bodyBox.RtfText = content;
				}
				else
				{
					if(IsHTML(content))
					{
						bodyBox.HtmlText = content;
					}
					else
					{
						bodyBox.PlainText = content;
					}
				}

				// The loaded original is marked unmodified before the header block is inserted.
				bodyBox.IsModified = false;
				// Placeholders are replaced below; for example, with to holding Name "A" and
				// Address "a@x" the first line becomes "From: A <a@x>", and with an empty to it
				// becomes "From:  <>".
				string FormatedText = "From: [NAME] <[ADDRESS]>\r\n";
				FormatedText += "Sent: [DATE]\r\n";
				FormatedText += "To: [TO]\r\nCc: [CC]\r\n";
				FormatedText += "Subject: [SUBJECT]\r\n";

				if (to.Count > 0)
				{
					FormatedText = FormatedText.Replace("[NAME]", to[0].Name);
					FormatedText = FormatedText.Replace("[ADDRESS]", to[0].Address);
				}
				else
				{
					FormatedText = FormatedText.Replace("[NAME]", string.Empty);
					FormatedText = FormatedText.Replace("[ADDRESS]", string.Empty);
				}
				// The date reads as the short date, then ": ", then the short time.
				FormatedText = FormatedText.Replace("[DATE]", receivedDate.ToShortDateString() + ": " + receivedDate.ToShortTimeString());

				// Entries are joined with "; ", using the address when the name is empty; for
				// example, (Name "", Address "b@x") and (Name "C") give "b@x; C".
				string ToAdr = string.Empty;
				foreach (var iTo in originalTo)
				{
					if(ToAdr != string.Empty)
					{
						ToAdr += "; ";
					}
					if (iTo.Name == string.Empty)
					{
						ToAdr += iTo.Address;
					}
					else
					{
						ToAdr += iTo.Name;
					}
				}

				FormatedText = FormatedText.Replace("[TO]", ToAdr);

				string CCAdr = string.Empty;
				foreach (var iTo in cc)
				{
					if (CCAdr != string.Empty)
					{
						CCAdr += "; ";
					}
					if(iTo.Name == string.Empty)
					{
						CCAdr += iTo.Address;
					}
					else
					{
						CCAdr += iTo.Name;
					}
				}
				FormatedText = FormatedText.Replace("[CC]", CCAdr);
				FormatedText = FormatedText.Replace("[SUBJECT]", subject);

				// The header is inserted through InsertText, and the view then scrolls back to the
				// start.
				bodyBox.InsertText(FormatedText);

				bodyBox.ScrollToStart();
			}
			finally
			{
				SetBusy(false);
			}
		}


		/// <summary>
		/// REmove the current text and replace it completely with e.g. a template
		/// </summary>
		public void SetBodyRTFText(string rtfText)
		{
			// PrepareRtfBody runs before the existing text is replaced.
			PrepareRtfBody(rtfText);
			bodyBox.RtfText = rtfText;
		}


		/// <summary>
		/// Same as SetBodyRTFText, for HTML content.
		/// </summary>
		public void SetBodyHTMLText(string htmlText)
		{
			PrepareHtmlBody(htmlText);
			bodyBox.HtmlText = htmlText;
		}


		/// <summary>
		/// The desktop found through FindParent is used first, and Tag only when that returns null.
		/// </summary>
		private async Task CloseMe()
		{
			await Task.Run(() => true);

			VelrinexDesktop saw = (VelrinexDesktop)FindParent();
			if (saw == null)
			{
				saw = (VelrinexDesktop)Tag;
			}


			// The flag is set on the desktop before the removal request is awaited.
			saw.BeenAskedCloseSttingsFrame = true;

			//deinstall the control so that it is not accessible any longer
			await saw.CloseElement(this);
		}
    }
}
