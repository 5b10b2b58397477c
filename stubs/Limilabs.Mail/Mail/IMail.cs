// Replacement for the mail library (see Limilabs.Mail.csproj): a received or composed mail; its
// headers, bodies, addresses and attachments (the MIME parts that MimeKit reads as attachments).
using System;
using System.Collections.Generic;
using Limilabs.Mail.Headers;
using Limilabs.Mail.MIME;

namespace Limilabs.Mail
{
    public interface IMail
    {
        IList<MimeData> Attachments { get; }

        /// <summary>The HTML body, or empty when the mail has none.</summary>
        string Html { get; }

        /// <summary>The plain text body, or empty when the mail has none.</summary>
        string Text { get; }

        string Subject { get; }

        /// <summary>The mail's Date header, or null when it has none.</summary>
        DateTime? Date { get; }

        IList<MailAddress> To { get; }

        IList<MailAddress> Cc { get; }

        IList<MailAddress> Bcc { get; }

        IList<MailBox> From { get; }

        /// <summary>The raw value of the named header, or null when the mail has no such header.</summary>
        string GetHeaderValue(string name);
    }
}
