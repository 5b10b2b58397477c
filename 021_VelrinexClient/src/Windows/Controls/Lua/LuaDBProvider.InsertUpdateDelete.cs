/*
 * Forwards record insert, update, delete, document upload and schema lookups from Lua scripts to
 * serverConnector. Lua field tables are turned into a cFields set, either from one {name, value}
 * pair or from an array of such pairs. The synchronous methods wait for the server through
 * ResultOnUi or Wait. The Async variants start the call on the thread pool and return a LuaTask
 * bound to the calling engine.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.Database;
using Velrinex.Client.Common.Lua.LuaInterfaces;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Lua
{
    public partial class LuaDBProvider
    {
        public string Insert(string name, object rawFields)
        {
            cFields fields = new cFields();

            var fieldsAsTables = LuaEngine.ConvertToILuaTable(rawFields);
            // Lua tables are indexed from 1, so [1] and [2] are the first and second entries. An
            // empty table skips all parsing, and an empty cFields is still sent to InsertRecord.
            if (fieldsAsTables.Values.Count >= 1)
            {
                // 1. Wert ist Name, 2. ist value Paar
                if (fieldsAsTables.Values.Count == 2 && fieldsAsTables[1] is string)
                    fields.Add(fieldsAsTables[1] as string, new cField(fieldsAsTables[1] as string, fieldsAsTables[2]));

                // lua array aus {{}, {}} 
                if (LuaEngine.IsLuaTable(fieldsAsTables[1]))
                {
                    // Example: {{"Name","Bob"},{"Age",3}} yields the fields Name and Age; with
                    // {"Name","Bob"} the earlier single-pair branch applies instead, because [1]
                    // is a string and not a table.
                    foreach (var fieldAsObject in fieldsAsTables.Values)
                    {
                        if (!LuaEngine.IsLuaTable(fieldAsObject))
                            continue;
                        var fieldAsTable = LuaEngine.ConvertToILuaTable(fieldAsObject);
                        // Entries that are not exactly two values long, or whose first value is
                        // not a string, are dropped without any error.
                        if (fieldAsTable.Values.Count == 2 && fieldAsTable[1] is string fieldNameAsString)
                            fields.Add(fieldNameAsString, new cField(fieldNameAsString, fieldAsTable[2]));
                    }
                }
            }

            // Waits for the connector's insert result through ResultOnUi and returns that string
            // unchanged.
            return serverConnector.InsertRecord(name, fields).ResultOnUi<string>();
        }

        public LuaTask InsertAsync(ILuaEngine engine, string name, object rawFields)
        {
            LuaTask runningTask = new LuaTask(engine);
            cFields fields = new cFields();

            var fieldsAsTables = LuaEngine.ConvertToILuaTable(rawFields);
            if (fieldsAsTables.Values.Count >= 1)
            {
                // 1. Wert ist Name, 2. ist value Paar
                if (fieldsAsTables.Values.Count == 2 && fieldsAsTables[1] is string)
                    fields.Add(fieldsAsTables[1] as string, new cField(fieldsAsTables[1] as string, fieldsAsTables[2]));

                // lua array aus {{}, {}} 
                if (LuaEngine.IsLuaTable(fieldsAsTables[1]))
                {
                    // The same parsing as Insert, written as one query: non-table entries and
                    // tables whose length is not two are filtered out before the pairs are added.
                    foreach (var fieldAsTable in fieldsAsTables.Values.Where(LuaEngine.IsLuaTable).Select(LuaEngine.ConvertToILuaTable).Where(x => x != null && x.Values.Count == 2))
                        fields.Add(fieldAsTable[1] as string, new cField(fieldAsTable[1] as string, fieldAsTable[2]));
                }
            }

            // InsertRecord is started on the thread pool and handed to runningTask, so the LuaTask
            // is returned without waiting for the server.
            runningTask.Run(Task.Run(() => serverConnector.InsertRecord(name, fields)));
            return runningTask;
        }

        public string AddDocument(string databaseObjectName, string fileName, string name, object rawFields)
        {
            // rawFields is passed on unconverted, unlike in AddDocumentAsync; the async upload
            // runs in Task.Run and is waited for through ResultOnUi.
            return Task.Run(async () =>
            {
                return await serverConnector.AddDocument(databaseObjectName, fileName, name, rawFields);
            }).ResultOnUi<string>();
        }

        public LuaTask AddDocumentAsync(ILuaEngine engine, string databaseObjectName, object fileName, string name, object rawFields)
        {
            LuaTask runningTask = new LuaTask(engine);
            var fieldsAsTable = LuaEngine.ConvertToILuaTable(rawFields);
            // This check runs synchronously before any upload starts. If the connector answers
            // false, a separate LuaTask already marked Failed is returned and runningTask is left
            // unused.
            if (!serverConnector.ExistsFieldInDatabaseObject(databaseObjectName, "").ResultOnUi<bool>())
            {
                LuaTask failedTask = new LuaTask(engine);
                failedTask.Failed = true;
                failedTask.ExceptionMessage = "";
                return failedTask;
            }

            // The upload's own result is discarded, so only completion or failure of this task
            // reaches runningTask.
            var result = Task.Run(async () =>
            {
                await serverConnector.AddDocument(databaseObjectName, fileName, name, fieldsAsTable);
            });
            runningTask.Run(result);
            return runningTask;
        }

        public LuaTask UpdateAsync(ILuaEngine engine, string name, string guid, object rawFields)
        {
            LuaTask runningTask = new LuaTask(engine);
            cFields fields = new cFields();

            // Parsed exactly as in InsertAsync, so the same pair shapes are accepted for updates.
            var fieldsAsTables = LuaEngine.ConvertToILuaTable(rawFields);
            if (fieldsAsTables.Values.Count >= 1)
            {
                // 1. Wert ist Name, 2. ist value Paar
                if (fieldsAsTables.Values.Count == 2 && fieldsAsTables[1] is string)
                    fields.Add(fieldsAsTables[1] as string, new cField(fieldsAsTables[1] as string, fieldsAsTables[2]));

                // lua array aus {{}, {}} 
                if (LuaEngine.IsLuaTable(fieldsAsTables[1]))
                {
                    foreach (var fieldAsTable in fieldsAsTables.Values.Where(LuaEngine.IsLuaTable).Select(LuaEngine.ConvertToILuaTable).Where(x => x != null && x.Values.Count == 2))
                        fields.Add(fieldAsTable[1] as string, new cField(fieldAsTable[1] as string, fieldAsTable[2]));
                }
            }

            // EditUpdateRecord runs on the thread pool, so the caller gets the LuaTask before the
            // update of the record named by guid finishes.
            runningTask.Run(Task.Run(() => serverConnector.EditUpdateRecord(name, guid, fields)));
            return runningTask;
        }
        public cField GetCField(string databaseObjectName, string fieldName)
        {
            // Waits for the connector's lookup of a single field definition and returns it as a
            // cField.
            return serverConnector.GetFieldInDatabaseObject(databaseObjectName, fieldName).ResultOnUi<cField>();
        }

        public object GetDatabaseObjectProperties(string databaseObjectName)
        {
            // C# requires every ref argument to be assigned before the call, so these defaults are
            // what the result holds for any value the connector leaves untouched.
            string captionSingular = string.Empty;
            string captionPlural = string.Empty;
            string groupName = string.Empty;
            string groupCaption = string.Empty;
            bool allowAddNew = false;
            bool allowEdit = false;
            bool allowDelete = false;
            bool allowShow = false;
            bool showOnStartScreen = false;
            string comboBoxType = string.Empty;
            string fulltextSearchType = string.Empty;

            // The ref arguments are positional, so their order must match the connector's
            // signature. Swapping two strings or two bools would compile but mix up the
            // properties.
            serverConnector.GetDatabaseObjectProperties(databaseObjectName, ref captionSingular, ref captionPlural, ref groupName, ref groupCaption, ref allowAddNew, ref allowEdit, ref allowDelete, ref allowShow, ref showOnStartScreen, ref comboBoxType, ref fulltextSearchType);
            // The eleven ref results are gathered into one DatabaseProperties object, so callers
            // get a single value instead of many separate outputs.
            DatabaseProperties databaseProperties = new DatabaseProperties();
            databaseProperties.DatabaseObjectName = databaseObjectName;
            databaseProperties.CaptionSingular = captionSingular;
            databaseProperties.CaptionPlural = captionPlural;
            databaseProperties.GroupName = groupName;
            databaseProperties.GroupCaption = groupCaption;
            databaseProperties.AllowAddNew = allowAddNew;
            databaseProperties.AllowEdit = allowEdit;
            databaseProperties.AllowDelete = allowDelete;
            databaseProperties.AllowShow = allowShow;
            databaseProperties.ShowOnStartScreen = showOnStartScreen;
            databaseProperties.ComboBoxType = comboBoxType;
            databaseProperties.FulltextSearchType = fulltextSearchType;
            return databaseProperties;
        }

        public void Delete(string tableName, string guid)
        {
            // A null or empty table name or guid returns silently without calling the server, so
            // the caller gets no sign that nothing was deleted.
            if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(guid))
                return;

            // Wait blocks the calling thread until the delete finishes, and a failure surfaces as
            // an AggregateException that wraps the server error.
            Task.Run(async () =>
            {
                await new Common.ServerConnector.ServerConnectorDataTable(serverConnector, tableName).Delete(guid);
            }).Wait();
        }
    }
}
