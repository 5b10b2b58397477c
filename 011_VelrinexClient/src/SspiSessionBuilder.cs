using System;
using System.Net;
using System.Net.Security;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client
{
    /// <summary>
    /// Builds a Windows-authenticated session for the connector: the Negotiate tokens of the
    /// signed-in Windows account are exchanged with the server under a new session id until the
    /// handshake is complete; the session id is then the one the login registers.
    /// </summary>
    public class SspiSessionBuilder : ISspiSessionBuilder
    {
        public async Task<Guid> EstablishSspiSession(Func<Guid, byte[], Task<byte[]>> sendMethod)
        {
            Guid sessionId = Guid.NewGuid();

            using (NegotiateAuthentication authentication = new NegotiateAuthentication(new NegotiateAuthenticationClientOptions
            {
                Package = "Negotiate",
                Credential = CredentialCache.DefaultNetworkCredentials
            }))
            {
                byte[] incoming = null;
                while (true)
                {
                    byte[] outgoing = authentication.GetOutgoingBlob(incoming, out NegotiateAuthenticationStatusCode status);
                    if ((status != NegotiateAuthenticationStatusCode.Completed)
                        && (status != NegotiateAuthenticationStatusCode.ContinueNeeded))
                    {
                        throw new InvalidOperationException("Windows authentication failed: " + status);
                    }

                    // The last token of a completed handshake still goes to the server, which
                    // answers it before the session counts as established.
                    if ((outgoing != null) && (outgoing.Length > 0))
                    {
                        incoming = await sendMethod(sessionId, outgoing);
                    }

                    if (status == NegotiateAuthenticationStatusCode.Completed)
                    {
                        break;
                    }
                }
            }

            return sessionId;
        }
    }
}
