// Replacement for the mail library (see Limilabs.Mail.csproj): one mailbox of a mail header (an
// address with its display name).
namespace Limilabs.Mail.Headers
{
    public class MailBox : MailAddress
    {
    }
}
