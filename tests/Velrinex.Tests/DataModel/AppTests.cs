using System;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Velrinex.Client.Common.App;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.ServiceClient;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Tests.Server;
using Xunit;

namespace Velrinex.Tests.DataModel
{
    /// <summary>
    /// The fixture's server is shared by every test in this class; only the signed-in test below
    /// reaches it, through its port.
    /// </summary>
    public class AppTests : IClassFixture<ReplacementServerFixture>
    {
        private readonly ReplacementServerFixture server;

        public AppTests(ReplacementServerFixture server)
        {
            this.server = server;
        }

        private class Settings : IClientSettings
        {
            public Language UILanguage { get; set; }
        }

        // Answers GetText from a fixed word list; the server connector itself comes with part 013.
        public class Connector : DispatchProxy
        {
            /// <summary>
            /// Every call on the proxy lands here, whatever the member. The third argument is set
            /// to whether the key is "save", the only known word, and any other key is returned as
            /// it came.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                args[2] = (string)args[1] == "save";
                return (bool)args[2] ? "Speichern" : args[1];
            }
        }

        private class Labels
        {
            public string Label { get; set; }
            public string TabLabel { get; set; }
            public string Text { get; set; }
        }

        [Fact]
        public void AppTranslatesPlaceholdersThroughTheServerAndMarksMissingOnes()
        {
            // The instance is taken once and read again after each Init below.
            var app = Velrinex.Client.Common.App.App.Instance;
            var connector = DispatchProxy.Create<IServerConnector, Connector>();

            Velrinex.Client.Common.App.App.Init(new Settings { UILanguage = LanguageHelper.German }, connector);
            Assert.Equal("Speichern", app.GetServerLocalizedText("{{save}}"));
            // Under a real language an unknown key comes back bare, without its braces, and text
            // without braces passes through untouched.
            Assert.Equal("load", app.GetServerLocalizedText("{{load}}"));
            Assert.Equal("Save", app.GetServerLocalizedText("Save"));

            // The debug language marks a key the connector does not know with a leading
            // underscore.
            Velrinex.Client.Common.App.App.Init(new Settings { UILanguage = LanguageHelper.Klingon }, connector);
            Assert.True(app.DebugLanguageIsOn);
            Assert.Equal("_load", app.GetServerLocalizedText("{{load}}"));

            // With no connector and string ids shown, even a known key comes back as its marked
            // id, not its translation.
            Velrinex.Client.Common.App.App.Init(new Settings { UILanguage = LanguageHelper.German }, null, showLocaStringIds: true);
            Assert.Equal("_save", app.GetServerLocalizedText("{{save}}"));
            Assert.Null(app.GetServerLocalizedText(null));

            // Enabled is static, so it is switched off again in the finally block before other
            // tests run.
            FakeLocalizerContractResolver.Enabled = true;
            try
            {
                Velrinex.Client.Common.App.App.Init(new Settings { UILanguage = LanguageHelper.Klingon }, null);
                var settings = new JsonSerializerSettings { ContractResolver = new FakeLocalizerContractResolver() };
                // Under the debug language with the resolver on, "Save all" in Label comes back as
                // each word in braces. TabLabel, already a placeholder, and Text keep their
                // values.
                var labels = JsonConvert.DeserializeObject<Labels>("{\"Label\":\"Save all\",\"TabLabel\":\"{{tab}}\",\"Text\":\"Save all\"}", settings);

                Assert.Equal("{Save}{all}", labels.Label);
                Assert.Equal("{{tab}}", labels.TabLabel);
                Assert.Equal("Save all", labels.Text);
            }
            finally
            {
                FakeLocalizerContractResolver.Enabled = false;
                // Resets the shared App, so no later test sees these settings.
                Velrinex.Client.Common.App.App.Init(null, null);
            }
        }

        [Fact]
        public async Task SignedInConnectorTranslatesFromTheCachesGlobalTexts()
        {
            // As the login hands App on (MainWindowV2.DoLogin): the signed-in connector, whose cache
            // holds the global texts the sign-in fetched, here one German text.
            var connector = new ServerConnector { LoginData = new LoginData { Server = "127.0.0.1", Port = server.Port.ToString() } };
            connector.ServiceClient = new RestServiceClient(connector.LoginData.Server, server.Port, false);
            await connector.GetServerInfo();
            await connector.Login("Demo", "15:00:00", "Admin", "admin", "en-US", "Desktop", null);
            // Added after Login, keyed by the German language's server ID. The app finds it below
            // even though its UI language is the debug language.
            ServerDataCacheManager.GetCache(connector).GlobalTexts.AddText(LanguageHelper.German.ServerID.ToString(), "save", "Speichern");

            var app = Velrinex.Client.Common.App.App.Instance;
            try
            {
                // With the debug language a text the cache lacks is marked as missing.
                Velrinex.Client.Common.App.App.Init(new Settings { UILanguage = LanguageHelper.Klingon }, connector);
                Assert.Equal("Speichern", app.GetServerLocalizedText("{{save}}"));
                Assert.Equal("_load", app.GetServerLocalizedText("{{load}}"));
            }
            finally
            {
                // Resets the shared App, so the signed-in connector does not outlive this test.
                Velrinex.Client.Common.App.App.Init(null, null);
            }
        }
    }
}
