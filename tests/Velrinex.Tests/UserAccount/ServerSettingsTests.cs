using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.ServiceClient;
using Velrinex.Client.Common.Utils.AdminSettings;
using Velrinex.Tests.Server;
using Xunit;

namespace Velrinex.Tests.UserAccount
{
    /// <summary>
    /// The server settings as the settings view saves them and the user mapping reads them back:
    /// the domains saved are the ones the mapping data names (the stand-in reaches none of them).
    /// </summary>
    [Collection("Server connector")]
    public class ServerSettingsTests : IClassFixture<ReplacementServerFixture>
    {
        private readonly ReplacementServerFixture server;

        public ServerSettingsTests(ReplacementServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public async Task SavedDomainsComeBackWithTheUserMappingData()
        {
            // The fixture's port goes into the login data as text and into the REST client as a
            // number.
            var connector = new ServerConnector { LoginData = new LoginData { Server = "127.0.0.1", Port = server.Port.ToString() } };
            connector.ServiceClient = new RestServiceClient(connector.LoginData.Server, server.Port, false);
            // Server info and the session come first; the later calls run as the Admin user
            // registered here.
            await connector.GetServerInfo();
            await connector.RegisterSession("Demo", "15:00:00", "Admin", "admin", "en-US", "Desktop", (Guid?)null);

            var settings = new AdminSettings
            {
                AllowedAuthenticaionTypes = AuthenticationTypes.VelrinexCredentials | AuthenticationTypes.ADCredentials,
                ActiveDirectorySettings = new ActiveDirectorySettings
                {
                    DomainList = new[] { "corp" },
                    GroupMappings = new[] { new GroupMapping { Domain = "corp", AdGroup = "Sales", UserRole = "Users" } }
                }
            };
            await connector.SaveAdminSettings(settings);

            var data = await connector.GetUserMappingData();
            // "corp" is the only domain saved, and it comes back as unavailable because it cannot
            // be reached from here.
            Assert.Equal(new[] { "corp" }, data.UnavailableDomains);
            // The registered Admin must be listed with exactly one group, Administrators.
            Assert.Contains(data.Users, u => u.Name == "Admin" && u.Groups.SequenceEqual(new[] { "Administrators" }));
        }
    }
}
