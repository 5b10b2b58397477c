using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Types;
using Xunit;
using DataLayerFactory = Velrinex.Client.Common.DataLayer.Factory;
using DBNull = Velrinex.Client.Windows.DataLayer.DBNull;
using JsonMessages = Velrinex.Client.Common.Json.Json;

namespace Velrinex.Tests.Json
{
    public class JsonMessageTests
    {
        // A field of a reply table, as the server writes it: JSON text inside the "fields" array.
        private static string Field(string name, string type) =>
            JsonConvert.ToString($"{{\"name\":\"{name}\",\"caption\":\"{name} caption\",\"type\":\"{type}\",\"controltype\":\"Text\",\"length\":100,"
                + "\"required\":false,\"protected\":true,\"events\":false,\"linkdbo\":\"\",\"indexed\":false,\"visible\":true,\"readonly\":true,"
                + "\"filter\":false,\"uniqueindex\":false,\"existsindatabase\":true,\"decimalplaces\":0,\"thousandseparator\":false,\"usedefinition\":false}");

        /// <summary>
        /// A row is likewise an escaped string of an object whose "fields" array holds the values
        /// in column order.
        /// </summary>
        private static string Row(string values) => JsonConvert.ToString("{\"fields\":[" + values + "]}");

        [Fact]
        public void RegisterSessionCarriesTheLoginFields()
        {
            var client = Guid.NewGuid();
            // The password has a quote and a backslash, so reading it back checks the escaping.
            var method = new JsonMessages().GetMethodRegisterSession(2, "session-1", "host", "Demo", "30", "Admin", "pa\"ss\\word", "en", "Windows", clientGuid: client);

            Assert.Equal("RegisterSession", method.Name);
            var data = JObject.Parse(method.Data);
            // The keys lower only their first letter, giving "gUID", "clientGUID" and
            // "jSONVersion"; lookups must use these spellings.
            Assert.Equal("session-1", (string)data["gUID"]);
            Assert.Equal("Demo", (string)data["databaseName"]);
            Assert.Equal("Admin", (string)data["username"]);
            Assert.Equal("pa\"ss\\word", (string)data["password"]);
            Assert.Equal(client.ToString(), (string)data["clientGUID"]);
            Assert.Equal(JsonMethods.DefaultVersion, (int)data["jSONVersion"]);
            // No SSPI session is written as null; no time zone leaves the key out.
            Assert.Equal(JTokenType.Null, data["sspiSessionId"].Type);
            Assert.False(data.ContainsKey("timeZone"));
        }

        [Fact]
        public void DoActionTravelsAloneAndInABatch()
        {
            var json = new JsonMessages();
            var record = Guid.NewGuid().ToString();
            var action = json.GetMethodDatabaseObjectDoAction(2, "Order", "Release", record);

            Assert.Equal("DatabaseObjectDoAction", action.Name);
            var data = JObject.Parse(action.Data);
            // The key order name, action, recordGUID is checked, not just the values.
            Assert.Equal(new[] { "name", "action", "recordGUID" }, data.Properties().Select(p => p.Name));
            Assert.Equal(("Order", "Release", record), ((string)data["name"], (string)data["action"], (string)data["recordGUID"]));

            // In a batch each call's Data travels as a string, to be parsed again.
            var batch = json.GetBatchedServerMethod(0, new[] { action, json.GetMethodDeregisterSession(0) });
            Assert.Equal("BatchedServerCall", batch.Name);
            var calls = (JArray)JObject.Parse(batch.Data)["Methods"];
            Assert.Equal(action.Data, (string)calls[0]["Data"]);
            // A call without arguments carries "{}" as its Data. The batch uses "Methods" and
            // "Data" but a lower-case "name".
            Assert.Equal(("DeregisterSession", "{}"), ((string)calls[1]["name"], (string)calls[1]["Data"]));

            // A null list of calls fails with a NullReferenceException, not an
            // ArgumentNullException.
            Assert.Throws<NullReferenceException>(() => json.GetBatchedServerMethod(0, null));
        }

        [Fact]
        public void TableReplyBecomesTableFieldsAndRows()
        {
            // Registers the desktop table implementations, as DataLayerTests does, before a table
            // is built.
            DataLayerFactory.Create(new DataTableDesktop(), new DataColumnDesktop(), new DBNull());
            // Both rows share one record id; the second has an empty Action and a null Date.
            var reply = "{\"ForeignObjectName\":\"ServerLifeCycle\",\"lastchange\":\"2024-05-02T10:30:00\",\"fields\":["
                + Field("RecordGUID", "GUID") + "," + Field("Action", "Text") + "," + Field("Date", "DateTime") + "],\"rows\":["
                + Row("\"r-1\",\"Release\",\"2024-05-02T10:30:00\"") + "," + Row("\"r-1\",\"\",null") + "]}";

            var element = new JsonElement(reply);
            element.CreateDataTable(Guid.NewGuid().ToString(), "ServerLifeCycle", null, true);

            // "lastchange" is read as a DateTime without a time zone.
            Assert.Equal(new DateTime(2024, 5, 2, 10, 30, 0), element.LastChange);
            Assert.Equal("ServerLifeCycle", element.Elements.Item("ForeignObjectName").Value);
            Assert.Equal(eFieldType.DateTime, element.Fields.Item("Date").Type);
            Assert.Equal("Action caption", element.Fields.Item("Action").Caption);
            // The field type "DateTime" gives the column a DateTime data type, so the row holds a
            // DateTime, not the text.
            Assert.Equal(typeof(DateTime), element.Table.Columns["Date"].DataType);
            Assert.Equal(2, element.Table.Rows.Count);
            Assert.Equal("Release", element.Table.Rows[0]["Action"]);
            Assert.Equal(new DateTime(2024, 5, 2, 10, 30, 0), element.Table.Rows[0]["Date"]);
            // An empty text and null both come back as database null.
            Assert.Equal(System.DBNull.Value, element.Table.Rows[1]["Action"]);
            Assert.Equal(System.DBNull.Value, element.Table.Rows[1]["Date"]);

            // A field entry without its "usedefinition" flag stops the build of the table.
            var broken = new JsonElement("{\"fields\":[" + JsonConvert.ToString("{\"name\":\"Action\",\"type\":\"Text\"}") + "]}");
            Assert.Throws<NullReferenceException>(() => broken.CreateDataTable("s", "ServerLifeCycle", null, true));
        }
    }
}
