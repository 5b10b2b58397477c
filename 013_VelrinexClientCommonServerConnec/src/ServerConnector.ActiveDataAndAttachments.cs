/*
 * Adds server calls to the connector for active client and user info, active setting names, admin
 * settings, attachment tables and user authorization GUIDs. Admin settings and authorization GUIDs
 * are fetched the same way: a JSON method descriptor is looked up for the active JSON version,
 * sent through DoMethod with the session GUID, and the reply is deserialized with Newtonsoft.Json.
 * Client and user info are read from this connector's cache unless a refresh is requested.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.AdminSettings;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.ServerConnector;

public partial class ServerConnector : IServerConnector, IDisposable
{
    public async Task<IActiveClientInfo> GetActiveClientData(bool refresh)
    {
        var s = this;
        // A refresh reloads the client data into this connector's cache first, so both paths end
        // up reading the cache's ActiveClientInfo.
        if (refresh)
        {
            await s.ExecuteAsync(new ServerDataFetcher(s).LoadActiveClientData(ServerDataCacheManager.GetCache(s)));
        }

        return ServerDataCacheManager.GetCache(s).ActiveClientInfo;
    }

    public async Task<IActiveSetting> GetActiveSettingName(string objectName, string typeName)
        => await CommonServerMethods.GetActiveSettingName(this, objectName, typeName);

    public async Task<IActiveUserInfo> GetActiveUserData(bool refresh)
    {
        var s = this;
        // Unlike the client data, a refresh returns the fetcher's result directly instead of
        // reading it back from the cache.
        if (refresh)
        {
            return await new ServerDataFetcher(s).GetActiveUserInfoAsync();
        }

        return ServerDataCacheManager.GetCache(s).ActiveUserInfo;
    }

    public async Task<AdminSettings> GetAdminSettings()
    {
        try
        {
            var jsonMethod = new Velrinex.Client.Common.Json.Json().GetMethodByName(ActiveJSONVersion, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(17286));
            // The server's reply is expected to be JSON that maps onto AdminSettings.
            return JsonConvert.DeserializeObject<AdminSettings>(await DoMethod(SessionGUID, jsonMethod.Name, jsonMethod.Data));
        }
        catch (Exception ex)
        {
            Log.Error(this, ex, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(17298));
            // The error is logged and then rethrown, so callers still see the failure.
            throw;
        }
    }

    public async Task<IServerConnectorDataTable> GetAttachments(string objectGuid, string parentObjectName)
    {
        ServerConnector serverConnector = this;
        ServerConnectorDataTable serverConnectorDataTable = null;
        // Attachments live in the record link table for the parent object. The filter keeps only
        // rows whose comparison field equals objectGuid.
        string tableName = serverConnector.GetRecordLinkTableName(parentObjectName);
        cFilter filter = new cFilter();
        filter.Comparisons.Add(new cFilterComparison(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(16176), eFieldComparison.Equal, objectGuid));
        try
        {
            serverConnectorDataTable = new ServerConnectorDataTable(serverConnector, tableName);
            await serverConnectorDataTable.Open(filter);
        }
        catch (Exception ex)
        {
            Log.Error(serverConnector, ex, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(17334));
            // On any failure while opening, the error is logged and null is returned, so callers
            // must check for null.
            serverConnectorDataTable = null;
        }
        return serverConnectorDataTable;
    }

    public async Task<List<string>> GetUserAuthorizationGuidsAsync(List<string> authorizationGuids, List<string> authorizationNames)
    {
        var s = this;
        var jsonMethod = new Velrinex.Client.Common.Json.Json().GetMethodByName(ActiveJSONVersion, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(18653));
        // There is no try/catch here, so lookup, call and parse errors reach the caller unlogged.
        return JsonConvert.DeserializeObject<List<string>>(await s.DoMethod(SessionGUID, jsonMethod.Name, jsonMethod.Data));
    }
}
