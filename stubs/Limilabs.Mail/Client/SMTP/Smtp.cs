// Replacement for the mail library (see Limilabs.Mail.csproj): an SMTP connection, handed on to
// MailKit's SmtpClient; the message is converted with MimeKit. The conversation is logged, so a
// caller can write it out after a failure.
using System;
using System.IO;
using MailMessage = System.Net.Mail.MailMessage;
using System.Text;
using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace Limilabs.Client.SMTP
{
    public class Smtp : IDisposable
    {
        const int DefaultPort = 25;

        readonly MemoryStream log = new MemoryStream();
        readonly SmtpClient client;

        public Smtp()
        {
            client = new SmtpClient(new ProtocolLogger(log, true));
        }

        /// <summary>The protocol conversation so far.</summary>
        public string Log => Encoding.UTF8.GetString(log.ToArray());

        public void Connect(string host)
        {
            Connect(host, DefaultPort);
        }

        public void Connect(string host, int port)
        {
            client.Connect(host, port, SecureSocketOptions.StartTlsWhenAvailable);
        }

        public void ConnectSSL(string host, int port)
        {
            client.Connect(host, port, SecureSocketOptions.SslOnConnect);
        }

        public void UseBestLogin(string user, string password)
        {
            client.Authenticate(user, password);
        }

        /// <summary>
        /// Sends the message; a refusal of the server is thrown as SmtpResponseException with the
        /// server's status code.
        /// </summary>
        public void SendMessage(MailMessage mail)
        {
            try
            {
                client.Send(MimeMessage.CreateFromMailMessage(mail));
            }
            catch (SmtpCommandException ex)
            {
                throw new SmtpResponseException(ex.Message, (SmtpResponseCode)(int)ex.StatusCode, ex);
            }
        }

        public void Dispose()
        {
            if (client.IsConnected)
                client.Disconnect(true);
            client.Dispose();
            log.Dispose();
        }
    }
}
