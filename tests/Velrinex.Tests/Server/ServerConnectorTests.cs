using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.ServiceClient;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Velrinex.Types;
using Xunit;
using DataLayerFactory = Velrinex.Client.Common.DataLayer.Factory;
using DBNull = Velrinex.Client.Windows.DataLayer.DBNull;
using JsonMessages = Velrinex.Client.Common.Json.Json;
using ServerInterface = Velrinex.Client.Windows.ServerInterface.ServerInterface;

namespace Velrinex.Tests.Server
{
    /// <summary>
    /// The server connector against the replacement server, as the client signs in: server and port
    /// come from the connector's login data, which point at this machine.
    /// </summary>
    [Collection("Server connector")]
    public class ServerConnectorTests : IClassFixture<ReplacementServerFixture>
    {
        private readonly ReplacementServerFixture server;

        public ServerConnectorTests(ReplacementServerFixture server)
        {
            this.server = server;
            DataLayerFactory.Create(new DataTableDesktop(), new DataColumnDesktop(), new DBNull());
        }

        private static ServerConnector Connect(string host, int port)
        {
            var connector = new ServerConnector { LoginData = new LoginData { Server = host, Port = port.ToString() } };
            connector.ServiceClient = new RestServiceClient(connector.LoginData.Server, int.Parse(connector.LoginData.Port), false);
            return connector;
        }

        private async Task<ServerConnector> LoginAsync(string user = "Admin", string password = "admin")
        {
            var connector = Connect("127.0.0.1", server.Port);
            await connector.GetServerInfo();
            await connector.RegisterSession("Demo", "15:00:00", user, password, "en-US", "Desktop", (Guid?)null);
            return connector;
        }

        [Fact]
        public async Task ServerInfoSetsTheFeaturesBothSidesSupport()
        {
            var connector = Connect("127.0.0.1", server.Port);
            Assert.False(connector.IsFeatureSupported(Features.BatchedMethodCalls));

            await connector.GetServerInfo();

            // The server reports 12 and 19; the client supports 11 to 22.
            Assert.True(connector.IsFeatureSupported(Features.BatchedMethodCalls));
            Assert.True(connector.IsFeatureSupported(Features.SwitchCompanyClient));
            Assert.False(connector.IsFeatureSupported(Features.ImprovedLocalization));
            Assert.False(connector.IsFeatureSupported(Features.GetFieldDefinitions));
        }

        [Fact]
        public async Task LoginOpensASessionAndLogoutEndsIt()
        {
            var connector = await LoginAsync("admin");

            Assert.True(connector.IsLoggedIn);
            Assert.True(Guid.TryParse(connector.SessionGUID, out _));
            // The user name is taken over as the server spells it; server and port stay.
            Assert.Equal("Admin", connector.LoginData.Username);
            Assert.Equal(server.Port.ToString(), connector.LoginData.Port);

            Assert.Equal(string.Empty, await connector.DeregisterSession());
            Assert.False(connector.IsLoggedIn);
            // The session is gone on the server: an action under it is refused.
            var refused = await Assert.ThrowsAsync<Exception>(() => connector.DatabaseObjectDoAction("Orders", "Approve", Guid.NewGuid().ToString()));
            Assert.Contains("not registered", refused.Message);
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            var refused = await Assert.ThrowsAsync<Exception>(() => LoginAsync("Admin", "wrong"));

            Assert.Equal("Unknown user or wrong password.", refused.Message);
        }

        [Fact]
        public async Task LoginSspiRegistersTheSessionUnderTheClientGiven()
        {
            var connector = Connect("127.0.0.1", server.Port);
            Guid client = Guid.NewGuid();
            await connector.GetServerInfo();

            await connector.LoginSspi("Demo", "15:00:00", "Admin", "admin", "en-US", "Desktop", client);

            Assert.Equal(client.ToString(), connector.Application.ClientId);
            // A switch without a client leaves the session's client as registered.
            Assert.Contains(client.ToString(), await connector.DoMethod(connector.SessionGUID, "SwitchCompanyClient", "{}"));
        }

        [Fact]
        public async Task CompanyClientChangeReportsWhetherTheClientChanged()
        {
            var connector = DispatchProxy.Create<IServerConnector, SwitchingConnector>();

            Assert.True(await ServerInterface.ChangeCompanyClient(connector, "Second", false));
            Assert.False(await ServerInterface.ChangeCompanyClient(connector, "Second", false));
        }

        [Fact]
        public async Task RecordActionReturnsTheRecordsLifeCycle()
        {
            var connector = await LoginAsync();
            string record = Guid.NewGuid().ToString();

            await connector.DatabaseObjectDoAction("Orders", "Approve", record);
            var table = (ServerConnectorDataTable)await connector.DatabaseObjectDoAction("Orders", "Ship", record);

            // The table is named by the reply, and its fields hold the newest row.
            Assert.Equal("ServerLifeCycle", table.ObjectName);
            Assert.Equal(2, table.RowCount);
            Assert.Equal("Ship", table.Fields.Item("Action").Value);
            Assert.Equal("Admin", table.Fields.Item("User").Value);
            Assert.Equal("Approve", table.Table.Rows[1]["Action"]);
        }

        [Fact]
        public async Task BatchedCallsGoInOneRequestAndAnswerInOrder()
        {
            var connector = await LoginAsync();
            string record = Guid.NewGuid().ToString();
            var json = new JsonMessages();
            var first = new CallMethod(json.GetMethodDatabaseObjectDoAction(1, "Orders", "Approve", record).ToMethodCallParams());
            var second = new CallMethod(json.GetMethodDatabaseObjectDoAction(1, "Orders", "Ship", record).ToMethodCallParams());

            int calls = ServerConnector.serverCalls;
            await connector.ExecuteAsync(first, second);

            Assert.Equal(calls + 1, ServerConnector.serverCalls);
            Assert.Contains("Approve", first.Reply);
            Assert.DoesNotContain("Ship", first.Reply);
            Assert.Contains("Ship", second.Reply);
        }

        [Fact]
        public async Task ExceptionReplyIsReturnedAsItIs()
        {
            var connector = await LoginAsync();

            string reply = await connector.DoMethod(connector.SessionGUID, "BuildSolution", "{}");

            Assert.StartsWith("Exception", reply);
            // A job that reads such a reply as a table (here a call under a hidden method name)
            // reports it as a server error.
            var table = new ServerConnectorDataTable(connector, "Customers");
            await Assert.ThrowsAsync<ServerException>(() => table.OpenSQL("SELECT 1"));
        }

        [Fact]
        public async Task ListAndRecordJobsOnTheServersObjects()
        {
            var connector = await LoginAsync();
            // The fields asked for are the object's fields, as the detail view takes them.
            var table = new ServerConnectorDataTable(connector, "Customers", new cFieldNames());
            foreach (var field in await connector.GetObjectFields("Customers"))
                table.FieldNames.Add(field.Key);
            Assert.Equal(5, table.FieldNames.Count);
            // A name the object does not hold gives the field built so far, as an unknown link does.
            Assert.Equal("Fax", (await connector.GetFieldInDatabaseObject("Customers", "Fax", null)).Name);

            // A list: the customers in Lyon, the largest revenue first.
            var lyon = new cFilter();
            lyon.Comparisons.Add(new cFilterComparison("City", eFieldComparison.Equal, "Lyon"));
            var byRevenue = new cOrderBy();
            byRevenue.OrderByFields.Add(new cOrderByField("Revenue", false));
            await table.Open(lyon, byRevenue, null);

            Assert.Equal(2, table.RowCount);
            Assert.Equal("Cobalt Works", table.Item("Name"));
            Assert.Equal("Amber Trading", table.Table.Rows[1]["Name"]);

            // The first record is edited and updated after the Open, and read back by a second Open.
            string guid = table.CurrentGuid;
            await table.Edit();
            await table.SetFieldValue("City", "Nantes");
            await table.Update();
            var record = new cFilter();
            record.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, guid));
            await table.Open(record);
            Assert.Equal("Nantes", table.Item("City"));

            // The record is new; its next state is the one the server offers.
            Assert.Equal("Active", table.WorkflowStateMethods.Values.Single().NextStep);
            await connector.DatabaseObjectSetWorkflowState("Customers", "Active", guid, 100d, "", false);
            await table.RefreshAsync();
            Assert.Equal("Active", table.Item("State"));

            await table.Delete(guid);
            await table.RefreshAsync();
            Assert.Equal(0, table.RowCount);
        }

        [Fact]
        public async Task SearchTextFindsTheRowsWithAMatchingTextField()
        {
            var connector = await LoginAsync();
            var table = new ServerConnectorDataTable(connector, "Customers");

            // As SearchTextFilterComparison writes it: a bare term is a whole value, "%" any text,
            // case ignored ("port" is no city; Cobalt Works may be gone after the record test).
            await table.Open(" OR lee% OR PORTO OR port", true, null);

            Assert.Equal(new object[] { "Birch & Sons", "Delta Foods" }, Enumerable.Range(0, table.RowCount).Select(i => table.Table.Rows[i]["Name"]));
        }

        [Fact]
        public async Task ChildListOpenedFromARecordHoldsItsChildren()
        {
            var connector = await LoginAsync();
            var customer = new ServerConnectorDataTable(connector, "Customers");
            var amber = new cFilter();
            amber.Comparisons.Add(new cFilterComparison("Name", eFieldComparison.Equal, "Amber Trading"));
            await customer.Open(amber);

            // The customer's child entry names the object of the list; the grid asks for its own
            // column too, which comes back empty.
            var child = (await connector.GetObjectChildDatabaseObjects("Customers")).Item("Contacts");
            var contacts = new ServerConnectorDataTable(connector, child.DatabaseObjectName, new cFieldNames { "Name", "cvIsChecked" });
            await contacts.Open(new cFilter(), customer);

            Assert.Equal(1, contacts.RowCount);
            Assert.Equal("Jeanne Roux", contacts.Item("Name"));
            Assert.Empty(contacts.Item("cvIsChecked").ToString());
        }

        [Fact]
        public async Task ObjectTheServerDoesNotHoldIsRefused()
        {
            var connector = await LoginAsync();
            var table = new ServerConnectorDataTable(connector, "Invoices");

            var refused = await Assert.ThrowsAsync<ServerException>(() => table.Open(new cFilter()));

            Assert.Equal("The database object 'Invoices' is not held by this server.", refused.Message);
        }

        [Fact]
        public async Task ServerThatDoesNotAnswer()
        {
            // Nobody listens: server info cannot be read, and no feature is taken as supported.
            var closed = Connect("127.0.0.1", ReplacementServerFixture.FreePort());
            await closed.GetServerInfo();
            Assert.False(closed.IsFeatureSupported(Features.BatchedMethodCalls));
            await Assert.ThrowsAsync<HttpRequestException>(() => closed.DoMethod(string.Empty, "GetServerInfo", string.Empty));

            // A server that accepts the call but never replies runs into the call's timeout.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                var connector = Connect("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port);
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => connector.DoMethod(string.Empty, "GetServerInfo", string.Empty, TimeSpan.FromSeconds(1)));
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public async Task ServerErrorStatusBecomesServerException()
        {
            var failing = new TcpListener(IPAddress.Loopback, 0);
            failing.Start();
            try
            {
                var answer = Task.Run(async () =>
                {
                    using var client = await failing.AcceptTcpClientAsync();
                    var stream = client.GetStream();
                    await stream.ReadAsync(new byte[4096]);
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 503 Service Unavailable\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    await stream.WriteAsync(reply);
                });
                var connector = Connect("127.0.0.1", ((IPEndPoint)failing.LocalEndpoint).Port);

                var error = await Assert.ThrowsAsync<ServerException>(() => connector.DoMethod(string.Empty, "GetServerInfo", string.Empty));

                Assert.Equal(HttpStatusCode.ServiceUnavailable, error.StatusCode);
                await answer;
            }
            finally
            {
                failing.Stop();
            }
        }

        /// <summary>
        /// A connector whose user works on the client "First" until a switch names another one.
        /// </summary>
        public class SwitchingConnector : DispatchProxy
        {
            private string client = "First";

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                if (targetMethod.Name == nameof(IServerConnector.SwitchClient))
                {
                    client = (string)args[0];
                    return Task.CompletedTask;
                }
                return Task.FromResult<IActiveUserInfo>(new ActiveUserInfo { ActiveClient = client });
            }
        }

        /// <summary>
        /// A call the executor sends; it keeps the reply it is given.
        /// </summary>
        private sealed class CallMethod : IServerMethod
        {
            private readonly MethodCallParams callParams;

            public CallMethod(MethodCallParams callParams) => this.callParams = callParams;

            public string Reply { get; private set; }

            public bool ShouldExecute => true;

            public MethodCallParams GetMethodCallParams() => callParams;

            public void Execute(string resultJsonString) => Reply = resultJsonString;
        }
    }
}
