/*
 * Loads the setting objects of one type for a dashboard, from the connector's cache or else from
 * the setting category dataset. LoadSettingObjects reads the table directly and writes the rows
 * back into the cache. OpenLoadSettingObjectsDataSet only builds an open request with a filter,
 * optional columns and an AfterAction, and marks whether it needs to run. Both use the same cache
 * keys: the DbSettingTableObject group, the resolved widget name and the type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.Helpers;

/// <summary>
/// Helper class for <see cref="IServerConnector"/>
/// </summary>
public abstract partial class DatabaseHelper
{
    /// <summary>
    /// Loads the <see cref="SettingObjectModel"/>s from the given type, from the cache or else from the database
    /// </summary>
    public static async Task<IEnumerable<SettingObjectModel>> LoadSettingObjects(SettingType type,
        IServerConnector connector, bool force, string typeName, string? databaseObjectName)
    {
        var context = new DataSetContext { Kind = type };
        // A null or empty object name becomes an empty widget name, which is used both as the
        // cache subkey and as the DashboardName filter value.
        var widgetName = string.IsNullOrEmpty(databaseObjectName) ? string.Empty : connector.ResolveObjectName(databaseObjectName!);
        var settingObjects = new List<SettingObjectModel>();

        // Force skips only the cache read; the result is still written back below, so a forced
        // call refreshes the cache.
        if (ServerDataCacheManager.GetCacheManager(connector).ContainsDictionaryGroup(nameof(DbSettingTableObject)) && !force)
        {
            var dictionaryGroup =
                ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, List<SettingObjectModel>>(
                    nameof(DbSettingTableObject),
                    widgetName);

            // A cached entry that is null counts as a miss and falls through to the database.
            if (dictionaryGroup != null && dictionaryGroup.TryGetValue(typeName, out var cachedObjects) &&
                cachedObjects != null)
            {
                return cachedObjects;
            }
        }

        var fields = await connector.OpenDataSet(Names.DbSettingCategory, false);
        // The cast requires OpenDataSet to return a Dictionary<string, cField>; IsActive is true
        // only when the SettingTypeValue column exists.
        context.IsActive = ((Dictionary<string, cField>)fields).ContainsKey(nameof(DbSettingTableObject.SettingTypeValue));

        var table = new ServerConnectorDataTable(connector, Names.DbSettingCategory);
        var filter = new cFilter();
        filter.Comparisons.Add(typeName.ToName());
        filter.Comparisons.Add(new cFilterComparison(nameof(DbSettingTableObject.DashboardName), eFieldComparison.Equal, widgetName));

        await table.Open(filter, null);

        // Each row is turned into a model by the context, whose Kind and IsActive were set above.
        settingObjects.AddRange(table.Rows.Select(context.CreateSettingObjects).ToList());
        ServerDataCacheManager.GetCacheManager(connector).InsertOrUpdateToDictionaryGroup<string, string, List<SettingObjectModel>>(
            nameof(DbSettingTableObject),
            widgetName,
            typeName,
            settingObjects);

        return settingObjects;
    }

    /// <summary>
    /// Opens an database dataset to load the <see cref="SettingObjectModel"/>s from the given type
    /// </summary>
    public static async Task<OpenDataSetMethodWithResult<IEnumerable<SettingObjectModel>>>
        OpenLoadSettingObjectsDataSet(SettingType type, IServerConnector connector, bool force,
            bool ignoreFieldValue, string typeName, string? databaseObjectName)
    {
        var context = new SettingsCacheContext
        {
            useNullName = ignoreFieldValue,
            settingType = type,
            dataSetName = databaseObjectName,
            serverConnector = connector,
            groupKey = typeName
        };
        cFieldNames? request = null;
        context.cacheManager = ServerDataCacheManager.GetCacheManager(context.serverConnector);

        var fields = await context.serverConnector.OpenDataSet(Names.DbSettingCategory, false);
        context.includeSettings = ((Dictionary<string, cField>)fields).ContainsKey(nameof(DbSettingTableObject.SettingTypeValue));

        // With ignoreFieldValue, only the name, id and (if present) value columns are requested;
        // otherwise request stays null.
        if (context.useNullName)
        {
            request = new cFieldNames();
            request.Add(nameof(DbSettingTableObject.SettingTypeName));
            request.Add(nameof(SettingObjectModel.SettingObjectModelId));
            if (context.includeSettings)
                request.Add(nameof(DbSettingTableObject.SettingTypeValue));
        }

        var filter = new cFilter();
        filter.Comparisons.Add(context.groupKey.ToName());
        filter.Comparisons.Add(new cFilterComparison(nameof(DbSettingTableObject.DashboardName), eFieldComparison.Equal,
            string.IsNullOrEmpty(context.dataSetName)
                ? string.Empty
                : context.serverConnector.ResolveObjectName(context.dataSetName)));

        var result =
            new OpenDataSetMethodWithResult<IEnumerable<SettingObjectModel>>(Names.DbSettingCategory,
                context.serverConnector.ToString()!,
                request, filter, null);
        context.settingsResult = result;

        // AfterAction is set before the cache check, so it is attached whether or not the request
        // runs.
        result.AfterAction = context.LoadSettings;

        if (!force && context.cacheManager.ContainsDictionaryGroup(nameof(DbSettingTableObject)))
        {
            var widgetName = string.IsNullOrEmpty(context.dataSetName)
                ? string.Empty
                : context.serverConnector.ResolveObjectName(context.dataSetName);
            var dictionaryGroup =
                context.cacheManager.GetDictionaryGroup<string, string, List<SettingObjectModel>>(
                    nameof(DbSettingTableObject),
                    widgetName);

            // Unlike LoadSettingObjects, a null cached list is assigned here; Result then stays
            // null, so the request still executes.
            if (dictionaryGroup != null && dictionaryGroup.TryGetValue(context.groupKey, out var settingObjects))
            {
                result.Result = settingObjects;
            }
        }

        // Only a non-null cached result makes ShouldExecute false; force or a cache miss makes it
        // true.
        result.ShouldExecute = result.Result == null;

        return result;
    }
}
