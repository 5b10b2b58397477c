// Stand-in for the application server (see README.md): the database objects read from
// database.json beside the program, their fields, child objects, actions, workflow steps and rows.
// The rows are kept in memory; changes are gone when the server stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace ReplacementServer
{
    public class DatabaseFile
    {
        public DatabaseObject[] Objects { get; set; } = new DatabaseObject[0];

        /// <summary>
        /// Reads the file; without one the server holds no database objects.
        /// </summary>
        public static DatabaseFile Load(string path)
        {
            if (!File.Exists(path))
                return new DatabaseFile();
            JsonSerializerOptions options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            DatabaseFile database = JsonSerializer.Deserialize<DatabaseFile>(File.ReadAllText(path), options) ?? new DatabaseFile();
            foreach (DatabaseObject databaseObject in database.Objects)
                databaseObject.LastChange = DateTime.Now;
            return database;
        }

        public DatabaseObject Object(string name)
        {
            return Objects.FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class DatabaseObject
    {
        public string Name { get; set; } = string.Empty;

        public FieldSetting[] Fields { get; set; } = new FieldSetting[0];

        public ChildSetting[] Children { get; set; } = new ChildSetting[0];

        public ActionSetting[] Actions { get; set; } = new ActionSetting[0];

        /// <summary>
        /// The field that holds a record's state and the steps from one state to the next; null
        /// when the object has no workflow.
        /// </summary>
        public WorkflowSetting Workflow { get; set; }

        /// <summary>
        /// One object per record, keyed by field name; the key field is "GUID".
        /// </summary>
        public List<JsonObject> Rows { get; set; } = new List<JsonObject>();

        /// <summary>
        /// When the rows last changed (the server's start before any change).
        /// </summary>
        [JsonIgnore]
        public DateTime LastChange { get; set; }

        public FieldSetting Field(string name)
        {
            return Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class FieldSetting
    {
        public string Name { get; set; } = string.Empty;

        public string Caption { get; set; } = string.Empty;

        /// <summary>
        /// A field type name of the client (Text, GUID, Integer, Double, Boolean, Date, DateTime, ...).
        /// </summary>
        public string Type { get; set; } = "Text";

        public string ControlType { get; set; } = "Text";

        public int Length { get; set; }
    }

    public class ChildSetting
    {
        /// <summary>
        /// The child's database object.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        public string CaptionSingular { get; set; } = string.Empty;

        public string CaptionPlural { get; set; } = string.Empty;

        public string FieldName { get; set; } = string.Empty;

        public string LinkFieldName { get; set; } = string.Empty;
    }

    public class ActionSetting
    {
        public string Name { get; set; } = string.Empty;

        public string Caption { get; set; } = string.Empty;
    }

    public class WorkflowSetting
    {
        public string Field { get; set; } = string.Empty;

        public WorkflowStep[] Steps { get; set; } = new WorkflowStep[0];
    }

    public class WorkflowStep
    {
        public string Method { get; set; } = string.Empty;

        public string From { get; set; } = string.Empty;

        public string To { get; set; } = string.Empty;
    }
}
