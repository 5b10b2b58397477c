// Replacement for the mail library (see Limilabs.Mail.csproj): one address of a mail header.
namespace Limilabs.Mail.Headers
{
    public class MailAddress
    {
        public string Address { get; set; }
    }
}
