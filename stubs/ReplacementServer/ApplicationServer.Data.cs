// Stand-in for the application server (see README.md): the data calls of the lists and records,
// answered from the database objects of database.json kept in memory. The requests are read under
// the keys the client's messages write (part 006, the short keys of 010's cJSONPropertyNames); a
// table reply carries "fields" and "rows", each entry a JSON text of its own, as 006's JsonElement
// reads it. A refused call gets an "Error" element.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ReplacementServer
{
    public partial class ApplicationServer
    {
        private static readonly HashSet<string> DataMethods = new HashSet<string>
        {
            "OD",
            "DSCE",
            "UtilesToClient_Manager.GetObjectFields",
            "UtilesToClient_Manager.DataSetEdit",
            "UtilesToClient_Manager.DataSetUpdate",
            "UtilesToClient_Manager.DataSetDelete",
            "UtilesToClient_Manager.GetLastChangeDatabaseObject",
            "DatabaseObjectSetWorkflowState"
        };

        private static readonly IComparer<JsonNode> ValueOrder = Comparer<JsonNode>.Create((a, b) => CompareValues(ValueText(a), ValueText(b)));

        private string RunDataCall(string method, string data)
        {
            JsonObject parameters = ParseObject(data);
            if (parameters == null)
                return Error("The " + method + " data is no JSON object.");
            try
            {
                lock (sync)
                {
                    switch (method)
                    {
                        case "OD":
                            return OpenDataSet(parameters);
                        case "DSCE":
                            // No record is locked for editing here, so there is nothing to release.
                            Held(Text(parameters, "N"));
                            return string.Empty;
                        case "UtilesToClient_Manager.GetObjectFields":
                            return GetObjectFields(parameters);
                        case "UtilesToClient_Manager.DataSetEdit":
                            return DataSetEdit(parameters);
                        case "UtilesToClient_Manager.DataSetUpdate":
                            return DataSetUpdate(parameters);
                        case "UtilesToClient_Manager.DataSetDelete":
                            return DataSetDelete(parameters);
                        case "UtilesToClient_Manager.GetLastChangeDatabaseObject":
                            return Json(new JsonObject { ["LastChange"] = Held(Text(parameters, "DatabaseObject")).LastChange });
                        default:
                            return SetWorkflowState(parameters);
                    }
                }
            }
            catch (Exception e) when (e is RefusedException || e is JsonException)
            {
                return Error(e.Message);
            }
        }

        /// <summary>
        /// The rows of the object ("N") that match the filter entries ("FLS") and the filter text
        /// ("FTX"), only the children of the record a list is opened from ("FON", "FRF"), in the
        /// order of "OB", at most "MR" of them (all when 0), with the fields named in "FNS" (all
        /// when none; a field the object does not hold, as the grid's own columns, comes back empty).
        /// </summary>
        private string OpenDataSet(JsonObject parameters)
        {
            DatabaseObject databaseObject = Held(Text(parameters, "N"));
            List<FieldSetting> fields = Entries(parameters["FNS"]).Select(e => databaseObject.Field(Text(e, "N")) ?? new FieldSetting { Name = Text(e, "N") }).ToList();
            IEnumerable<string> filters = (parameters["FLS"] as JsonArray ?? new JsonArray()).Select(f => f.GetValue<string>()).ToList();
            List<Regex> terms = SearchTerms(Text(parameters, "FTX"));
            IEnumerable<JsonObject> rows = databaseObject.Rows.Where(row => Matches(databaseObject, row, filters)
                && (terms.Count == 0 || databaseObject.Fields.Where(f => f.Type == "Text").Any(f => ValueText(row[f.Name]) is string value && terms.Any(t => t.IsMatch(value)))));

            // A list opened from a record holds the rows whose link field (the parent object's child
            // entry for this object) has the value of the record's field it links to.
            if (Text(parameters, "FON") is string parentName)
            {
                DatabaseObject parent = Held(parentName);
                ChildSetting child = parent.Children.FirstOrDefault(c => string.Equals(c.Name, databaseObject.Name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new RefusedException("'" + databaseObject.Name + "' is no child object of '" + parent.Name + "'.");
                string link = FieldOf(databaseObject, child.FieldName).Name;
                string key = ValueText(Entries(parameters["FRF"]).FirstOrDefault(f => string.Equals(Text(f, "N"), child.LinkFieldName, StringComparison.OrdinalIgnoreCase))?["V"]);
                rows = rows.Where(row => CompareValues(ValueText(row[link]), key) == 0);
            }

            IOrderedEnumerable<JsonObject> ordered = null;
            foreach (JsonObject order in Entries(parameters["OB"]))
            {
                string name = FieldOf(databaseObject, Text(order, "F")).Name;
                bool ascending = !(order["ASC"] is JsonValue asc && asc.TryGetValue(out bool a) && !a);
                if (ordered == null)
                    ordered = ascending ? rows.OrderBy(r => r[name], ValueOrder) : rows.OrderByDescending(r => r[name], ValueOrder);
                else
                    ordered = ascending ? ordered.ThenBy(r => r[name], ValueOrder) : ordered.ThenByDescending(r => r[name], ValueOrder);
                rows = ordered;
            }

            if (parameters["MR"] is JsonValue mr && mr.TryGetValue(out int maxRecords) && maxRecords > 0)
                rows = rows.Take(maxRecords);
            return Table(databaseObject, fields.Count > 0 ? fields : databaseObject.Fields.ToList(), rows.ToList());
        }

        /// <summary>
        /// The fields, child objects and actions of each object named in "DatabaseObjects", under
        /// "data", as the connector's GetObjectFieldsAsync reads them.
        /// </summary>
        private string GetObjectFields(JsonObject parameters)
        {
            JsonArray objects = new JsonArray();
            foreach (JsonNode name in parameters["DatabaseObjects"] as JsonArray ?? new JsonArray())
            {
                DatabaseObject databaseObject = Held(name?.GetValue<string>());
                objects.Add((JsonNode)Json(new JsonObject
                {
                    ["objectname"] = databaseObject.Name,
                    ["fields"] = FieldsOf(databaseObject.Fields),
                    ["childdatabaseobjects"] = Children(databaseObject),
                    ["actions"] = Actions(databaseObject)
                }));
            }
            return Json(new JsonObject { ["data"] = objects });
        }

        /// <summary>
        /// The record "rowGUID" with the fields named in "fields" (all when none are named).
        /// </summary>
        private string DataSetEdit(JsonObject parameters)
        {
            DatabaseObject databaseObject = Held(Text(parameters, "name"));
            JsonObject row = Record(databaseObject, Text(parameters, "rowGUID"));
            List<FieldSetting> fields = (parameters["fields"] as JsonArray ?? new JsonArray()).Select(f => FieldOf(databaseObject, f.GetValue<string>())).ToList();
            return Table(databaseObject, fields.Count > 0 ? fields : databaseObject.Fields.ToList(), new List<JsonObject> { row });
        }

        /// <summary>
        /// Keeps the values sent in "fields" ({"N": name, "V": value}, the changed fields) in the
        /// record "rowGUID" and answers with the whole record.
        /// </summary>
        private string DataSetUpdate(JsonObject parameters)
        {
            DatabaseObject databaseObject = Held(Text(parameters, "name"));
            JsonObject row = Record(databaseObject, Text(parameters, "rowGUID"));
            // Every field is checked before any value is kept.
            var values = Entries(parameters["fields"]).Select(v => (Field: FieldOf(databaseObject, Text(v, "N")), Value: v["V"])).ToList();
            foreach (var value in values)
                row[value.Field.Name] = value.Value?.DeepClone();
            databaseObject.LastChange = DateTime.Now;
            return Table(databaseObject, databaseObject.Fields.ToList(), new List<JsonObject> { row });
        }

        private string DataSetDelete(JsonObject parameters)
        {
            DatabaseObject databaseObject = Held(Text(parameters, "name"));
            databaseObject.Rows.Remove(Record(databaseObject, Text(parameters, "rowGUID")));
            databaseObject.LastChange = DateTime.Now;
            return string.Empty;
        }

        /// <summary>
        /// Moves the record "recordGUID" on to the state "workflowState", which has to be the next
        /// state of one of the steps from the record's present state.
        /// </summary>
        private string SetWorkflowState(JsonObject parameters)
        {
            DatabaseObject databaseObject = Held(Text(parameters, "name"));
            JsonObject row = Record(databaseObject, Text(parameters, "recordGUID"));
            string state = Text(parameters, "workflowState");
            WorkflowStep step = NextSteps(databaseObject, row).FirstOrDefault(s => s.To == state);
            if (step == null)
                throw new RefusedException("'" + state + "' is no next state of the record '" + Text(parameters, "recordGUID") + "'.");
            row[databaseObject.Workflow.Field] = step.To;
            databaseObject.LastChange = DateTime.Now;
            return string.Empty;
        }

        /// <summary>
        /// A table as CreateDataTable reads it: the fields, one row per record with the values in
        /// the order of the fields, the child objects, the actions and the workflow steps from the
        /// first record's state.
        /// </summary>
        private static string Table(DatabaseObject databaseObject, List<FieldSetting> fields, List<JsonObject> rows)
        {
            return Json(new JsonObject
            {
                ["lastchange"] = databaseObject.LastChange,
                ["fields"] = FieldsOf(fields),
                ["rows"] = new JsonArray(rows.Select(row => (JsonNode)Json(new JsonObject { ["fields"] = new JsonArray(fields.Select(f => row[f.Name]?.DeepClone()).ToArray()) })).ToArray()),
                ["childdatabaseobjects"] = Children(databaseObject),
                ["actions"] = Actions(databaseObject),
                ["workflowstatemethods"] = new JsonArray(NextSteps(databaseObject, rows.FirstOrDefault()).Select(s => (JsonNode)Json(new JsonObject
                {
                    ["method"] = s.Method,
                    ["statename"] = s.From,
                    ["oldstatename"] = s.From,
                    ["newstatename"] = s.To
                })).ToArray())
            });
        }

        private static JsonArray FieldsOf(IEnumerable<FieldSetting> fields)
        {
            return new JsonArray(fields.Select(f => (JsonNode)Field(f.Name, f.Caption, f.Type, f.ControlType, f.Length, false)).ToArray());
        }

        /// <summary>
        /// The child entries, each key written with what the connector (013 GetObjectFieldsAsync)
        /// hands on from it to 005's cChildDatabaseObject: "classname" as the singular caption,
        /// "displaymember" as the plural caption, "valuemember" as the child's object name,
        /// "fieldname" as the child's link field and "linkfieldname" as the parent's field.
        /// </summary>
        private static JsonArray Children(DatabaseObject databaseObject)
        {
            return new JsonArray(databaseObject.Children.Select(c => (JsonNode)Json(new JsonObject
            {
                ["name"] = c.Name,
                ["classname"] = c.CaptionSingular,
                ["displaymember"] = c.CaptionPlural,
                ["valuemember"] = c.Name,
                ["fieldname"] = c.FieldName,
                ["linkfieldname"] = c.LinkFieldName,
                ["visible"] = true,
                ["readonly"] = false
            })).ToArray());
        }

        private static JsonArray Actions(DatabaseObject databaseObject)
        {
            return new JsonArray(databaseObject.Actions.Select(a => (JsonNode)Json(new JsonObject
            {
                ["name"] = a.Name,
                ["caption"] = a.Caption,
                ["visible"] = true,
                ["enabled"] = true,
                ["ischildaction"] = false,
                ["isalwaysavailable"] = false
            })).ToArray());
        }

        private static IEnumerable<WorkflowStep> NextSteps(DatabaseObject databaseObject, JsonObject row)
        {
            if (databaseObject.Workflow == null || row == null)
                return Enumerable.Empty<WorkflowStep>();
            string state = ValueText(row[databaseObject.Workflow.Field]);
            return databaseObject.Workflow.Steps.Where(s => s.From == state);
        }

        /// <summary>
        /// Whether the row matches the filter entries. The keys of an entry come from a hidden
        /// string holder of the client, so its values are read in the order the client writes
        /// them (006 GetJSONFilterDefinition): the conjunction, then the field, the comparison and
        /// the value, or the entries of a group. AND binds before OR, as in SQL.
        /// </summary>
        private static bool Matches(DatabaseObject databaseObject, JsonObject row, IEnumerable<string> entries)
        {
            bool matched = false;
            bool run = true;
            bool first = true;
            foreach (string entry in entries)
            {
                List<JsonElement> values;
                using (JsonDocument document = JsonDocument.Parse(entry))
                {
                    values = document.RootElement.EnumerateObject().Select(p => p.Value.Clone()).ToList();
                }
                bool group = values.Count == 2 && values[1].ValueKind == JsonValueKind.Array;
                if (!group && values.Count != 4)
                    throw new RefusedException("A filter entry holds " + values.Count + " values.");

                if (!first && values[0].GetString() == "OR")
                {
                    matched |= run;
                    run = true;
                }
                first = false;
                run &= group
                    ? Matches(databaseObject, row, values[1].EnumerateArray().Select(e => e.GetString()).ToList())
                    : Compare(ValueText(row[FieldOf(databaseObject, values[1].GetString()).Name]), values[2].GetString(), values[3]);
            }
            return matched || run;
        }

        private static bool Compare(string actual, string comparison, JsonElement expected)
        {
            string value = ElementText(expected);
            switch (comparison)
            {
                case "=":
                    return CompareValues(actual, value) == 0;
                case "<>":
                    return CompareValues(actual, value) != 0;
                case "<":
                    return CompareValues(actual, value) < 0;
                case "<=":
                    return CompareValues(actual, value) <= 0;
                case ">":
                    return CompareValues(actual, value) > 0;
                case ">=":
                    return CompareValues(actual, value) >= 0;
                case "=case sensitive":
                    return actual == value;
                case "CONTAINS":
                    return actual != null && actual.IndexOf(value ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0;
                case "NOT CONTAINS":
                    return !Compare(actual, "CONTAINS", expected);
                case "STARTS WITH TEXT":
                    return actual != null && actual.StartsWith(value ?? string.Empty, StringComparison.OrdinalIgnoreCase);
                case "ENDS WITH TEXT":
                    return actual != null && actual.EndsWith(value ?? string.Empty, StringComparison.OrdinalIgnoreCase);
                case "ISEMPTY":
                    return actual == null;
                case "ISNOTEMPTY":
                    return actual != null;
                case "IN":
                    return expected.ValueKind == JsonValueKind.Array
                        ? expected.EnumerateArray().Any(e => CompareValues(actual, ElementText(e)) == 0)
                        : CompareValues(actual, value) == 0;
                case "NOT IN":
                    return !Compare(actual, "IN", expected);
                default:
                    throw new RefusedException("The comparison '" + comparison + "' is not supported by this server.");
            }
        }

        /// <summary>
        /// The terms of a filter text as the client's callers write it: the typed text, the typed
        /// text with "*" after it (the desktop's search) or " OR term OR term"
        /// (SearchTextFilterComparison). A term stands for a whole value, case ignored, with "%"
        /// and "*" standing for any text. The full-text flag ("FTXF") changes nothing: a refresh
        /// sends the same text without it.
        /// </summary>
        private static List<Regex> SearchTerms(string filterText)
        {
            return (filterText ?? string.Empty).Split(" OR ").Select(t => t.Trim()).Where(t => t.Length > 0)
                .Select(t => new Regex("^" + Regex.Escape(t).Replace("%", ".*").Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).ToList();
        }

        /// <summary>
        /// Orders two values: empty first, then as numbers, as dates or as text (case ignored).
        /// </summary>
        private static int CompareValues(string a, string b)
        {
            if (a == null || b == null)
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
                return x.CompareTo(y);
            if (DateTime.TryParse(a, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) && DateTime.TryParse(b, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime e))
                return d.CompareTo(e);
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A value as text; null for none and for an empty text, which the client also reads as none.
        /// </summary>
        private static string ValueText(JsonNode node)
        {
            if (!(node is JsonValue value))
                return null;
            string text = value.TryGetValue(out string s) ? s : value.ToJsonString();
            return text.Length == 0 ? null : text;
        }

        private static string ElementText(JsonElement element)
        {
            string text = element.ValueKind == JsonValueKind.String ? element.GetString() : element.ValueKind == JsonValueKind.Null ? null : element.GetRawText();
            return string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>
        /// The entries of an array whose items are JSON texts of objects.
        /// </summary>
        private static IEnumerable<JsonObject> Entries(JsonNode array)
        {
            return (array as JsonArray ?? new JsonArray()).Select(e => ParseObject(e?.GetValue<string>()) ?? throw new RefusedException("An entry is no JSON object."));
        }

        private DatabaseObject Held(string name)
        {
            return database.Object(name) ?? throw new RefusedException("The database object '" + name + "' is not held by this server.");
        }

        private static FieldSetting FieldOf(DatabaseObject databaseObject, string name)
        {
            return databaseObject.Field(name) ?? throw new RefusedException("'" + name + "' is no field of '" + databaseObject.Name + "'.");
        }

        private static JsonObject Record(DatabaseObject databaseObject, string guid)
        {
            return databaseObject.Rows.FirstOrDefault(r => string.Equals(ValueText(r["GUID"]), guid, StringComparison.OrdinalIgnoreCase))
                ?? throw new RefusedException("The record '" + guid + "' of '" + databaseObject.Name + "' is not held by this server.");
        }

        private class RefusedException : Exception
        {
            public RefusedException(string message)
                : base(message)
            {
            }
        }
    }
}
