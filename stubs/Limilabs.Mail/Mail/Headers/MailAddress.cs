// Replacement for the mail library (see Limilabs.Mail.csproj): one address of a mail header (a
// mailbox or a group), with its display name.
namespace Limilabs.Mail.Headers
{
    public class MailAddress
    {
        public string Address { get; set; }

        public string Name { get; set; }
    }
}
