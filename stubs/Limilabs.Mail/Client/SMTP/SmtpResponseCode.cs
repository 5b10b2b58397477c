// Replacement for the mail library (see Limilabs.Mail.csproj): the status codes of an SMTP server
// that the callers tell apart (values as in the SMTP protocol).
namespace Limilabs.Client.SMTP
{
    public enum SmtpResponseCode
    {
        MailboxUnvailable = 550
    }
}
