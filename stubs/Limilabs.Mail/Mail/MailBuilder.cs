// Replacement for the mail library (see Limilabs.Mail.csproj): builds a mail from its EML text,
// which MimeKit parses.
using System.IO;
using System.Text;
using MimeKit;

namespace Limilabs.Mail
{
    public class MailBuilder
    {
        public IMail CreateFromEml(string eml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(eml ?? string.Empty)))
            {
                return new MimeMail(MimeMessage.Load(stream));
            }
        }
    }
}
