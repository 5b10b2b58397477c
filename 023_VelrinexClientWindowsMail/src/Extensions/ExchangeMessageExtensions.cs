/*
 * Builds an EWS EmailMessage from an ExchangeMessage on the service of the message's connection.
 * It copies the subject, sender, body, every recipient list and file attachments, but sends
 * nothing.
 */
using Microsoft.Exchange.WebServices.Data;
using Velrinex.Client.Windows.Mail;

namespace Velrinex.Client.Windows.Mail.Extensions;

public static class ExchangeMessageExtensions {
	public static EmailMessage ToEmailMessage(this ExchangeMessage exchangeMessage) {
		var email = new EmailMessage(exchangeMessage.Connection.Service);
		email.Subject = exchangeMessage.Subject;
		email.From = exchangeMessage.From;
		// Body is used when it has text. Otherwise BodyPlain is used, so when both are set Body
		// takes precedence.
		email.Body = new MessageBody(string.IsNullOrEmpty(exchangeMessage.Body) ? exchangeMessage.BodyPlain : exchangeMessage.Body);
		foreach (string toRecipient in exchangeMessage.Recipients) {
			email.ToRecipients.Add(toRecipient);
		}
		foreach (string ccRecipient in exchangeMessage.Cc) {
			email.CcRecipients.Add(ccRecipient);
		}
		foreach (string bccRecipient in exchangeMessage.Bcc) {
			email.BccRecipients.Add(bccRecipient);
		}
		foreach (string attachment in exchangeMessage.Attachments) {
			email.Attachments.AddFileAttachment(attachment);
		}
		return email;
	}
}
