// Replacement for the mail library (see Limilabs.Mail.csproj): one mailbox of a mail header.
namespace Limilabs.Mail.Headers
{
    public class MailBox
    {
        public string Address { get; set; }
    }
}
