using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Velrinex.Client.Windows.Mail;

/// <summary>
/// Holds one outgoing message. Lists start empty, never null, so conversion can enumerate them
/// without checks; Body wins over BodyPlain when both are set.
/// </summary>
public class ExchangeMessage {
	public ExchangeMessage(ExchangeServerConnection connection) {
		Recipients = new List<string>();
		Cc = new List<string>();
		Bcc = new List<string>();
		Attachments = new List<string>();
		Connection = connection;
	}

	public List<string> Bcc { get; set; }

	public List<string> Cc { get; set; }

	public List<string> Recipients { get; set; }

	public string Subject { get; set; }

	/// <summary>
	/// The sender's address; empty leaves the sender to the mail server (the account's own address).
	/// </summary>
	public string From { get; set; }

	public string Body { get; set; }

	public string BodyPlain { get; set; }

	public ExchangeServerConnection Connection { get; }
	public List<string> Attachments { get; set; }

	/// <summary>
	/// Keeps a copy of the message as an e-mail file (.eml) in the given folder (the user's send
	/// folder), named after the time it is stored and the subject.
	/// </summary>
	public void CopyToFolder(string folder) {
		var mime = new MimeMessage { Subject = Subject ?? string.Empty };
		if (!string.IsNullOrEmpty(From)) {
			mime.From.Add(MailboxAddress.Parse(From));
		}
		mime.To.AddRange(Recipients.Select(MailboxAddress.Parse));
		mime.Cc.AddRange(Cc.Select(MailboxAddress.Parse));
		mime.Bcc.AddRange(Bcc.Select(MailboxAddress.Parse));
		var body = new BodyBuilder { HtmlBody = string.IsNullOrEmpty(Body) ? null : Body, TextBody = string.IsNullOrEmpty(Body) ? BodyPlain : null };
		foreach (string attachment in Attachments) {
			body.Attachments.Add(attachment);
		}
		mime.Body = body.ToMessageBody();

		string name = string.Concat((Subject ?? string.Empty).Split(Path.GetInvalidFileNameChars()));
		Directory.CreateDirectory(folder);
		mime.WriteTo(Path.Combine(folder, $"{DateTime.Now:yyyyMMdd_HHmmss} {name}".Trim() + ".eml"));
	}
}
