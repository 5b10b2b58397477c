using System;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Exceptions;
using Velrinex.Client.Common.ServerConnector.ServiceClient;
using Velrinex.Tests.Server;
using Xunit;

namespace Velrinex.Tests.UserAccount
{
    /// <summary>
    /// The password change after expiry, as the expired-password form does it: the sign-in fails
    /// with PasswordExpiredException, the new password goes to the server under that session, and
    /// the next sign-in with it succeeds.
    /// </summary>
    [Collection("Server connector")]
    public class ExpiredPasswordTests : IClassFixture<ReplacementServerFixture>
    {
        private readonly ReplacementServerFixture server;

        public ExpiredPasswordTests(ReplacementServerFixture server)
        {
            this.server = server;
        }

        private async Task<ServerConnector> SignInAsync(string password)
        {
            var connector = new ServerConnector { LoginData = new LoginData { Server = "127.0.0.1", Port = server.Port.ToString() } };
            connector.ServiceClient = new RestServiceClient(connector.LoginData.Server, server.Port, false);
            await connector.GetServerInfo();
            try
            {
                await connector.RegisterSession("Demo", "15:00:00", "Expired", password, "en-US", "Desktop", (Guid?)null);
            }
            catch (PasswordExpiredException)
            {
            }
            return connector;
        }

        [Fact]
        public async Task ExpiredPasswordIsChangedAndTheNewOneSignsIn()
        {
            var expired = await SignInAsync("expired");
            Assert.False(expired.IsLoggedIn);

            // A wrong old password leaves the password as it is.
            await Assert.ThrowsAsync<ServerException>(() => expired.UpdateUserAccountSettings("wrong", "renewed"));
            await expired.UpdateUserAccountSettings("expired", "renewed");

            var renewed = await SignInAsync("renewed");
            Assert.True(renewed.IsLoggedIn);
            Assert.Equal("Expired", renewed.LoginData.Username);
        }
    }
}
