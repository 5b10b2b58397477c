// Replacement for the mail library (see Limilabs.Mail.csproj): an IMAP client connection, handed
// on to MailKit's ImapClient.
using System;
using MailKit.Net.Imap;

namespace Limilabs.Client.IMAP
{
    public class Imap : IDisposable
    {
        readonly ImapClient client = new ImapClient();

        /// <summary>Logs out and closes the connection, if one is open.</summary>
        public void Close()
        {
            if (client.IsConnected)
                client.Disconnect(true);
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
