// Replacement for the mail library (see Limilabs.Mail.csproj): the IMail of a message that MimeKit
// has read.
using System;
using System.Collections.Generic;
using System.Linq;
using Limilabs.Mail.Headers;
using Limilabs.Mail.MIME;
using MimeKit;

namespace Limilabs.Mail
{
    internal sealed class MimeMail : IMail
    {
        private readonly MimeMessage message;

        public MimeMail(MimeMessage message)
        {
            this.message = message;
            Attachments = message.Attachments.OfType<MimePart>().Select(part => new MimeData(part)).ToList();
        }

        public IList<MimeData> Attachments { get; }

        public string Html => message.HtmlBody ?? string.Empty;

        public string Text => message.TextBody ?? string.Empty;

        public string Subject => message.Subject;

        public DateTime? Date => message.Headers.Contains(HeaderId.Date) ? message.Date.LocalDateTime : (DateTime?)null;

        public IList<Headers.MailAddress> To => Addresses(message.To);

        public IList<Headers.MailAddress> Cc => Addresses(message.Cc);

        public IList<Headers.MailAddress> Bcc => Addresses(message.Bcc);

        public IList<MailBox> From => message.From.Mailboxes.Select(ToMailBox).ToList();

        public string GetHeaderValue(string name) => message.Headers[name];

        private static IList<Headers.MailAddress> Addresses(InternetAddressList list)
        {
            // A group keeps its name and has no address of its own; a mailbox keeps both.
            return list.Select(address => address is MailboxAddress mailbox
                ? ToMailBox(mailbox)
                : new Headers.MailAddress { Name = address.Name }).ToList();
        }

        private static MailBox ToMailBox(MailboxAddress mailbox)
        {
            return new MailBox { Name = mailbox.Name, Address = mailbox.Address };
        }
    }
}
