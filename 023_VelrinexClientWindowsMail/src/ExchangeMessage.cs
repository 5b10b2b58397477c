using System.Collections.Generic;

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
}
