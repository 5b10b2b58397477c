/*
 * Sends design settings and user mappings to the server, and reloads one database object's fields
 * and children. Most methods build a named method and payload with the Json helper for
 * ActiveJSONVersion, then send it through DoMethod with SessionGUID. The global design setting
 * goes through InsertRecord instead. Only SaveDatabaseObjectDesignSetting updates the local
 * design-settings cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Types.UserMapping;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        public async Task<bool> SaveDatabaseObjectDesignByNameSetting(string databaseObjectName, bool forApplicationType, string name, string typeName, string value)
        {
            var paramsMethod =
                new Velrinex.Client.Common.Json.Json().GetMethodSaveDatabaseObjectDesignByNameSetting(
                    this.ActiveJSONVersion,
                    databaseObjectName,
                    forApplicationType,
                    name,
                    typeName,
                    value);

            try
            {
                await this.DoMethod(SessionGUID, paramsMethod.Name, paramsMethod.Data);
            }
            catch (Exception e)
            {
                Log.Error(this, e, "UpdateFieldsTypeParams failed");
                // The ordinal, case-sensitive search makes any error whose message contains "not
                // found" return false instead of throwing. Any other failure is rethrown as a
                // plain Exception that carries only the original message.
                if (e.Message.IndexOf("not found", StringComparison.Ordinal) >= 0)
                    return false;

                throw new Exception(e.Message);
            }

            // Returns true only when DoMethod finished without throwing.
            return true;
        }

        public async Task SaveDatabaseObjectDesignSetting(string databaseObjectName, bool forApplicationType, bool forUser, string typeName, string value, string reference)
        {
            Log.Debug(this, $"Saving design setting for database object {databaseObjectName}", null, MyNamespace);

            var paramsMethod = new Velrinex.Client.Common.Json.Json().GetMethodSaveDatabaseObjectDesignSetting(
                this.ActiveJSONVersion,
                databaseObjectName,
                forApplicationType,
                forUser,
                typeName,
                value,
                reference
            );

            // The cache below is written only if this call does not throw, so a failed save leaves
            // the cached settings untouched.
            await this.DoMethod(SessionGUID, paramsMethod.Name, paramsMethod.Data);

            // The dictionary holds exactly one entry, keyed by typeName and holding the saved
            // value. That entry is stored under databaseObjectName in the cache's DesignSetting
            // slot.
            var dic = new Dictionary<string, IObjectDesignSetting>();
            dic[typeName] = new ObjectDesignSetting() { Value = value };

            ServerDataCacheManager.GetCache(this).DesignSettings.Set(databaseObjectName, p => p.DesignSetting, dic);

            Log.Debug(this, $"Saving design setting for database object {databaseObjectName} finished", null, MyNamespace);
        }

        public async Task SaveGlobalDesignByNameSetting(string name, string typeName, string value)
        {
            // A global setting is stored as a record in the FieldsTypeParams table.
            // DatabaseObjectName and ApplicationType are both set to the literal "Fields".
            var data = new cFields();
            data.ItemAdd("DatabaseObjectName").Value = "Fields";
            data.ItemAdd("ApplicationType").Value = "Fields";
            data.ItemAdd("Name").Value = name;
            data.ItemAdd("TypeName").Value = typeName;
            data.ItemAdd("Value").Value = value;

            await this.InsertRecord("FieldsTypeParams", data);
        }

        public async Task SaveUserMapping(SaveUserMappingParams saveUserMappingParams)
        {
            try
            {
                var method = new Velrinex.Client.Common.Json.Json().GetMethodSaveUserMapping(this.ActiveJSONVersion, saveUserMappingParams);
                string reply = await this.DoMethod(SessionGUID, method.Name, method.Data);
                // A refused save comes back as an "Exception..." reply.
                if (reply.StartsWith("Exception", StringComparison.Ordinal))
                    throw new ServerException(reply, ServerException.ServerErrorCode.NA);
            }
            catch (Exception e)
            {
                Log.Error(this, e, $"Error while SaveUserMappingAsync");
                // A bare throw rethrows the original exception with its type and stack trace
                // intact.
                throw;
            }
        }

        public async Task RefreshDatabaseObject(string databaseObjectName)
        {
            // The single name is wrapped in a list so the batch loader
            // SetDatabaseObjectFieldsAndChilds can be reused for one object.
            var databaseObjectNames = new List<string>() { databaseObjectName };

            await this.SetDatabaseObjectFieldsAndChilds(databaseObjectNames);
        }
    }
}
