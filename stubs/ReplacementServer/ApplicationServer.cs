// Stand-in for the application server (see README.md): runs the calls the client posts, keeping
// sessions, the actions done on records, the admin settings and the database objects (the data
// calls, ApplicationServer.Data.cs) in memory. A method it does not know gets the reply
// "Exception: ...", the error path of the client's DoMethod.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ReplacementServer
{
    public partial class ApplicationServer
    {
        private static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly ServerSettings settings;
        private readonly DatabaseFile database;
        private readonly ConcurrentDictionary<Guid, Session> sessions = new ConcurrentDictionary<Guid, Session>();
        // The actions done on each record, keyed "database/object/record guid", oldest first.
        private readonly Dictionary<string, List<ActionEntry>> recordActions = new Dictionary<string, List<ActionEntry>>();
        private readonly object sync = new object();
        private JsonNode adminSettings;

        public ApplicationServer(ServerSettings settings, DatabaseFile database)
        {
            this.settings = settings;
            this.database = database;
        }

        /// <summary>
        /// Runs one posted call, {"SessionId":...,"Method":...,"Data":...}, and returns the reply text.
        /// </summary>
        public string RunCommand(string body)
        {
            JsonObject call = ParseObject(body);
            if (call == null)
                return Failure("The request is no JSON object.");
            return Run(Text(call, "SessionId"), Text(call, "Method"), Text(call, "Data"));
        }

        private string Run(string sessionId, string method, string data)
        {
            switch (method)
            {
                case "GetServerInfo":
                    return GetServerInfo();
                case "RegisterSession":
                    return RegisterSession(data);
                case "BatchedServerCall":
                    return BatchedServerCall(sessionId, data);
                case "DeregisterSession":
                case "DatabaseObjectDoAction":
                case "SwitchCompanyClient":
                case "GetUserMappingData":
                case "SaveAdminSettings":
                case "UtilesToClient_Manager.UpdateUserAccountSettings":
                    break;
                default:
                    if (DataMethods.Contains(method))
                        break;
                    return Failure("Method '" + method + "' is not supported by this server.");
            }

            Session session = null;
            if (!Guid.TryParse(sessionId, out Guid id) || !sessions.TryGetValue(id, out session))
            {
                // The callers of DatabaseObjectDoAction and of the data calls look for an "Error"
                // element instead.
                string message = "Session '" + sessionId + "' is not registered.";
                return method == "DatabaseObjectDoAction" || DataMethods.Contains(method) ? Error(message) : Failure(message);
            }

            switch (method)
            {
                case "DeregisterSession":
                    sessions.TryRemove(id, out _);
                    return string.Empty;
                case "DatabaseObjectDoAction":
                    return DatabaseObjectDoAction(session, data);
                case "SwitchCompanyClient":
                    return SwitchCompanyClient(session, data);
                case "GetUserMappingData":
                    return GetUserMappingData();
                case "UtilesToClient_Manager.UpdateUserAccountSettings":
                    return UpdateUserAccountSettings(session, data);
                case "SaveAdminSettings":
                    return SaveAdminSettings(data);
                default:
                    return RunDataCall(method, data);
            }
        }

        /// <summary>
        /// The feature vector as a string of bits (index 0 first) and the locked feature numbers,
        /// under the keys the client reads them from (cJSONPropertyNames.FeatureVector and
        /// cJSONPropertyNames.LockedFeatures).
        /// </summary>
        private string GetServerInfo()
        {
            char[] bits = new string('0', settings.Features.Where(f => f >= 0).Select(f => f + 1).DefaultIfEmpty(0).Max()).ToCharArray();
            foreach (int feature in settings.Features.Where(f => f >= 0))
                bits[feature] = '1';

            return Json(new JsonObject
            {
                ["SFS"] = new string(bits),
                ["LFS"] = new JsonArray(settings.LockedFeatures.Select(f => (JsonNode)f).ToArray())
            });
        }

        /// <summary>
        /// Logs a user in under the session GUID the client chose ("gUID"); a failure is answered
        /// with an "Error" element, success with the user name as the settings spell it.
        /// </summary>
        private string RegisterSession(string data)
        {
            JsonObject parameters = ParseObject(data);
            if (parameters == null)
                return Error("The RegisterSession data is no JSON object.");
            if (!Guid.TryParse(Text(parameters, "gUID"), out Guid id))
                return Error("RegisterSession carries no session GUID.");

            string username = Text(parameters, "username") ?? string.Empty;
            string password = Text(parameters, "password") ?? string.Empty;
            UserSetting user = settings.Users.FirstOrDefault(u => string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase) && u.Password == password);
            if (user == null)
                return Error("Unknown user or wrong password.");

            Guid? clientGuid = Guid.TryParse(Text(parameters, "clientGUID"), out Guid client) ? client : null;
            sessions[id] = new Session(user, Text(parameters, "databaseName") ?? string.Empty) { ClientGuid = clientGuid };
            // A user whose password has expired gets a session only to change the password.
            if (user.PasswordExpired)
                return Json(new JsonObject { ["IsPasswordExpired"] = "true" });
            return Json(new JsonObject { ["username"] = user.Username });
        }

        /// <summary>
        /// Runs each packed call under the batch's session; the replies come back as strings in
        /// the order of the calls.
        /// </summary>
        private string BatchedServerCall(string sessionId, string data)
        {
            if (!(ParseObject(data)?["Methods"] is JsonArray methods))
                return Failure("BatchedServerCall carries no Methods array.");

            JsonArray replies = new JsonArray();
            foreach (JsonNode method in methods)
            {
                string reply = method is JsonObject call
                    ? Run(sessionId, Text(call, "name"), Text(call, "Data"))
                    : Failure("A batched call is no JSON object.");
                replies.Add((JsonNode)reply);
            }
            return Json(new JsonObject { ["Methods"] = replies });
        }

        /// <summary>
        /// Records the action on the record and answers with the record's life cycle: one row per
        /// action done on it, the newest first.
        /// </summary>
        private string DatabaseObjectDoAction(Session session, string data)
        {
            JsonObject parameters = ParseObject(data);
            if (parameters == null)
                return Error("The DatabaseObjectDoAction data is no JSON object.");
            string name = Text(parameters, "name") ?? string.Empty;
            string action = Text(parameters, "action");
            if (string.IsNullOrEmpty(action))
                return Error("No action given.");
            if (!Guid.TryParse(Text(parameters, "recordGUID"), out Guid record))
                return Error("'" + Text(parameters, "recordGUID") + "' is not a record GUID.");

            List<ActionEntry> history;
            lock (sync)
            {
                string key = session.Database + "/" + name + "/" + record;
                if (!recordActions.TryGetValue(key, out List<ActionEntry> entries))
                    recordActions[key] = entries = new List<ActionEntry>();
                entries.Add(new ActionEntry(action, session.User.Username, DateTime.Now));
                history = entries.ToList();
            }

            JsonArray rows = new JsonArray();
            for (int i = history.Count - 1; i >= 0; i--)
                rows.Add((JsonNode)Json(new JsonObject { ["fields"] = new JsonArray(record.ToString(), name, history[i].Action, history[i].User, history[i].Date) }));

            return Json(new JsonObject
            {
                ["ForeignObjectName"] = "ServerLifeCycle",
                ["lastchange"] = history[history.Count - 1].Date,
                ["fields"] = new JsonArray(
                    Field("RecordGUID", "Record", "GUID", "Text", 36),
                    Field("DatabaseObject", "Database object", "Text", "Text", 100),
                    Field("Action", "Action", "Text", "Text", 100),
                    Field("User", "User", "Text", "Text", 100),
                    Field("Date", "Date", "DateTime", "DateTime", 0)),
                ["rows"] = rows
            });
        }

        /// <summary>
        /// Makes the company client given under "version" the session's client.
        /// </summary>
        private string SwitchCompanyClient(Session session, string data)
        {
            JsonObject parameters = ParseObject(data);
            if (parameters == null)
                return Failure("The SwitchCompanyClient data is no JSON object.");
            bool switched = Guid.TryParse(Text(parameters, "version"), out Guid client);
            if (switched)
                session.ClientGuid = client;
            return Json(new JsonObject { ["clientGUID"] = session.ClientGuid?.ToString(), ["switched"] = switched });
        }

        /// <summary>
        /// Changes the session user's password when the old one ("OldPassword") is right; the new
        /// one ("NewPassword") holds until the server stops.
        /// </summary>
        private string UpdateUserAccountSettings(Session session, string data)
        {
            JsonObject parameters = ParseObject(data);
            string newPassword = parameters == null ? null : Text(parameters, "NewPassword");
            if (string.IsNullOrEmpty(newPassword))
                return Failure("UpdateUserAccountSettings carries no new password.");
            lock (sync)
            {
                if (Text(parameters, "OldPassword") != session.User.Password)
                    return Failure("The old password is wrong.");
                session.User.Password = newPassword;
                session.User.PasswordExpired = false;
            }
            return string.Empty;
        }

        /// <summary>
        /// The users of the settings with their groups. The stand-in reaches no directory, so it
        /// knows no domain users, and every domain of the saved admin settings is unavailable.
        /// </summary>
        private string GetUserMappingData()
        {
            JsonArray domains;
            lock (sync)
            {
                domains = adminSettings?["ActiveDirectorySettings"]?["DomainList"]?.DeepClone() as JsonArray;
            }

            return Json(new JsonObject
            {
                ["Users"] = new JsonArray(settings.Users.Select(u => (JsonNode)new JsonObject
                {
                    ["Id"] = u.Id,
                    ["Name"] = u.Username,
                    ["FirstName"] = u.FirstName,
                    ["LastName"] = u.LastName,
                    ["Groups"] = new JsonArray(u.Groups.Select(g => (JsonNode)g).ToArray())
                }).ToArray()),
                ["DomainUsers"] = new JsonArray(),
                ["Groups"] = new JsonArray(settings.Users.SelectMany(u => u.Groups).Distinct().Select(g => (JsonNode)new JsonObject { ["Id"] = g, ["Name"] = g }).ToArray()),
                ["ExternalUsers"] = new JsonArray(),
                ["UnavailableDomains"] = domains ?? new JsonArray()
            });
        }

        /// <summary>
        /// Keeps the settings sent as the JSON text "adminSettingsJSON"; the reply is empty.
        /// </summary>
        private string SaveAdminSettings(string data)
        {
            string text = ParseObject(data) is JsonObject parameters ? Text(parameters, "adminSettingsJSON") : null;
            if (text == null)
                return Failure("SaveAdminSettings carries no adminSettingsJSON.");
            JsonNode settingsNode;
            try
            {
                settingsNode = JsonNode.Parse(text);
            }
            catch (JsonException e)
            {
                return Failure("The admin settings are no JSON: " + e.Message);
            }
            if (settingsNode != null && !(settingsNode is JsonObject))
                return Failure("The admin settings are no JSON object.");

            lock (sync)
            {
                adminSettings = settingsNode;
            }
            return string.Empty;
        }

        /// <summary>
        /// One field of a result table, as the JSON text the client's JsonElement parses again
        /// (also an object's field as GetObjectFields answers it).
        /// </summary>
        private static string Field(string name, string caption, string type, string controlType, int length, bool readOnly = true)
        {
            return Json(new JsonObject
            {
                ["name"] = name,
                ["caption"] = caption,
                ["type"] = type,
                ["controltype"] = controlType,
                ["length"] = length,
                ["required"] = false,
                ["protected"] = readOnly,
                ["uniquekey"] = false,
                ["events"] = false,
                ["linkdbo"] = string.Empty,
                ["indexed"] = false,
                ["visible"] = true,
                ["readonly"] = readOnly,
                ["filter"] = false,
                ["uniqueindex"] = false,
                ["existsindatabase"] = true,
                ["decimalplaces"] = 0,
                ["thousandseparator"] = false,
                ["usedefinition"] = false
            });
        }

        private static JsonObject ParseObject(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            try
            {
                return JsonNode.Parse(text) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static string Text(JsonObject o, string key)
        {
            return o[key] is JsonValue value && value.TryGetValue(out string text) ? text : null;
        }

        private static string Json(JsonNode node)
        {
            return node.ToJsonString(WriteOptions);
        }

        private static string Error(string message)
        {
            return Json(new JsonObject { ["Error"] = message });
        }

        private static string Failure(string message)
        {
            return "Exception: " + message;
        }

        private class Session
        {
            public Session(UserSetting user, string database)
            {
                User = user;
                Database = database;
            }

            public UserSetting User { get; }

            public string Database { get; }

            public Guid? ClientGuid { get; set; }
        }

        private record ActionEntry(string Action, string User, DateTime Date);
    }
}
