// Replacement for the mail library (see Limilabs.Mail.csproj): a received or composed mail; its
// attachments are the MIME parts that MimeKit reads as attachments.
using System.Collections.Generic;
using Limilabs.Mail.MIME;

namespace Limilabs.Mail
{
    public interface IMail
    {
        IList<MimeData> Attachments { get; }
    }
}
