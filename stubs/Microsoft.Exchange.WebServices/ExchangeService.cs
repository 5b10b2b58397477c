// Stand-in for the mail server's web service client API (see Microsoft.Exchange.WebServices.csproj):
// the service binding (server version, URL, credentials) that messages are sent through.
using System;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion
    {
        Exchange2010
    }

    public enum WellKnownFolderName
    {
        SentItems
    }

    public class WebCredentials
    {
        public WebCredentials(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }

        public string Password { get; }
    }

    public class ExchangeService
    {
        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
            RequestedServerVersion = requestedServerVersion;
        }

        public ExchangeVersion RequestedServerVersion { get; }

        public Uri Url { get; set; }

        public WebCredentials Credentials { get; set; }
    }
}
