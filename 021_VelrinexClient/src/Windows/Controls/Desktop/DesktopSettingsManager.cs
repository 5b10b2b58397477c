/*
 * Loads per-object display settings from the server and keeps them in the server data cache, keyed
 * by database object name. LoadSettingsAsync is the entry point. It returns early when offline or
 * when the cache already holds settings. Otherwise it loads fields for the given names, then
 * settings for a fixed subset of them, some of their child objects and six more fixed names. The
 * LoadObjectSettings overloads build each entry from design-setting and standard-layout queries
 * for the active user and then follow link fields to related objects. The cache's ObjectSettings
 * map is the shared state: a name already present is never loaded again, and the Update methods
 * change its entries in place.
 */
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Controls.Desktop;

public class DesktopSettingsManager
{
    #region fields and properties

    /// <summary>
    /// Owning desktop, set once in the constructor; every server call reaches the connector through
    /// it.
    /// </summary>
    private readonly VelrinexDesktop _desktop;

    /// <summary>
    /// Reads the desktop's connector on each access instead of keeping a copy, so a replaced
    /// connector is seen by the next access.
    /// </summary>
    private IServerConnector Connector
    {
        get { return _desktop.Connector; }
    }

    #endregion

    #region constructor

    /// <summary>
    /// DesktopSettingsManager constructor.
    /// </summary>
    /// <param name="desktop">Instance of the desktop.</param>
    public DesktopSettingsManager(VelrinexDesktop desktop)
    {
        _desktop = desktop;
    }

    #endregion

    #region methods

    /// <summary>
    /// Async load settings.
    /// </summary>
    /// <param name="params">List with DatabaseObjectNames as string.</param>
    /// <returns></returns>
    public async Task LoadSettingsAsync(object @params)
    {
        Log.Info(this, NameLookup.anLZAN2gR(229888, NameLookup.ResourceSet), null,
            NameLookup.anLZAN2gR(229976, NameLookup.ResourceSet));

        // Any single cached entry counts as already loaded, so a second call returns before any
        // server traffic; offline returns too, because nothing can be fetched.
        if (Connector.IsOffline || ServerDataCacheManager.GetCache(Connector).ObjectSettings.Count != 0)
        {
            Log.Info(this, NameLookup.anLZAN2gR(230014, NameLookup.ResourceSet), null,
                NameLookup.anLZAN2gR(229976, NameLookup.ResourceSet));
            return;
        }

        // The parameter is typed object and only a List<string> gets through; null or any other
        // type, such as a string array, is logged and ends the load.
        var databaseObjectNames = @params as List<string>;
        if (databaseObjectNames == null)
        {
            Log.Info(this, NameLookup.anLZAN2gR(230146, NameLookup.ResourceSet), null,
                NameLookup.anLZAN2gR(229976, NameLookup.ResourceSet));
            return;
        }

        // Fields for every passed name are loaded in one server call before any settings, even for
        // names that get no settings below.
        await Connector.ExecuteAsync(CommonServerMethods.GetLoadFieldsMethod(Connector, databaseObjectNames.ToList()));

        // Contains on this list compares strings case-sensitively, so a passed name must match an
        // entry exactly to get its settings and children loaded.
        var objectsWithChildren = new List<string>
        {
            NameLookup.anLZAN2gR(203804, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(230408, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(203720, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(80064, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(203698, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(230456, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(203742, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(203940, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(203778, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(81258, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(203902, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(81228, NameLookup.ResourceSet),
            NameLookup.anLZAN2gR(97620, NameLookup.ResourceSet)
        };

        // Enumerates a copy, so changes to the caller's list during the awaits below cannot break
        // the loop.
        foreach (var databaseObjectName in databaseObjectNames.ToList())
        {
            // Connector reads _desktop.Connector, which can change while the loads below are
            // awaited, so it is checked on each pass.
            if (Connector == null)
            {
                Log.Info(this, NameLookup.anLZAN2gR(230276, NameLookup.ResourceSet), null,
                    NameLookup.anLZAN2gR(229976, NameLookup.ResourceSet));
                return;
            }

            // Only names in the fixed list above get their settings and child objects loaded here;
            // the other names only have their fields loaded above.
            if (!objectsWithChildren.Contains(databaseObjectName))
                continue;

            // A failure for one name is logged, and the loop moves on to the next name.
            try
            {
                await LoadObjectSettings(databaseObjectName);

                var childObjects = await Connector.GetObjectChildDatabaseObjects(databaseObjectName);

                foreach (var childObject in childObjects)
                {
                    // Only children whose object type equals one fixed looked-up type name get
                    // their settings loaded; other children are skipped.
                    if (Connector.GetObjectType(childObject.Value.DatabaseObjectName) ==
                        NameLookup.anLZAN2gR(98140, NameLookup.ResourceSet))
                    {
                        // A call with only a name binds to the single-parameter overload rather
                        // than the one with optional parameters, so it takes the sequential path
                        // with no practical depth limit.
                        await LoadObjectSettings(childObject.Value.DatabaseObjectName);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, ex, category: NameLookup.anLZAN2gR(229976, NameLookup.ResourceSet));
            }
        }

        // These six fixed names are loaded whatever names were passed; each one returns at once if
        // it is already cached.
        await LoadObjectSettings(NameLookup.anLZAN2gR(199140, NameLookup.ResourceSet));
        await LoadObjectSettings(NameLookup.anLZAN2gR(230504, NameLookup.ResourceSet));
        await LoadObjectSettings(NameLookup.anLZAN2gR(230528, NameLookup.ResourceSet));
        await LoadObjectSettings(NameLookup.anLZAN2gR(230558, NameLookup.ResourceSet));
        await LoadObjectSettings(NameLookup.anLZAN2gR(230590, NameLookup.ResourceSet));
        await LoadObjectSettings(NameLookup.anLZAN2gR(230624, NameLookup.ResourceSet));

        Log.Info(this, NameLookup.anLZAN2gR(230670, NameLookup.ResourceSet), null,
            NameLookup.anLZAN2gR(229976, NameLookup.ResourceSet));
    }

    /// <summary>
    /// Update DatabaseObject settings. If DataViewer settings then the desktops are not affected.
    /// </summary>
    /// <param name="databaseObjectName"></param>
    /// <param name="setting">String setting. JSON PredefinedDatabaseObject.DesignSetting</param>
    public void UpdateObjectDetailSettings(string databaseObjectName, string setting)
    {
        // The detail setting is changed only when the object already has a cache entry; the entry
        // is then written back with Set.
        var serverCache = ServerDataCacheManager.GetCache(Connector);
        if (serverCache.ObjectSettings.TryGetValue(databaseObjectName, out var objectSetting))
        {
            objectSetting.CurrentSettingDetail = setting;
            serverCache.ObjectSettings.Set(databaseObjectName, objectSetting);
        }
        // The default desktop state is updated whether or not a cache entry existed; if that state
        // has no entry of this name, nothing changes there.
        var oDesktopSetting = VelrinexDesktop.defaultState.FindByName(databaseObjectName);
        if(oDesktopSetting != null)
            oDesktopSetting.Value = setting;
    }
    
    /// <summary>
    /// Update DatabaseObject settings. If DataViewer settings then the desktops are not affected.
    /// </summary>
    /// <param name="databaseObjectName"></param>
    /// <param name="setting">String setting. JSON PredefinedDatabaseObject.DesignSetting</param>
    public void UpdateObjectListSettings(string databaseObjectName, string setting)
    {
        // Unlike the detail update, a missing cache entry ends the call, and the desktop state is
        // not touched.
        var serverCache = ServerDataCacheManager.GetCache(Connector);
        if (!serverCache.ObjectSettings.TryGetValue(databaseObjectName, out var objectSetting))
            return;
        objectSetting.CurrentSettingList = setting;
        serverCache.ObjectSettings.Set(databaseObjectName, objectSetting);
    }

    /// <summary>
    /// Async load the object settings. Used when desktop should be initialized / deserialized.
    /// </summary>
    /// <param name="databaseObjectName">The technical database object name</param>
    /// <returns></returns>
    public async Task LoadObjectSettings(string databaseObjectName)
    {
        // Starting at level 0 with int.MaxValue levels sets no practical depth limit; recursion
        // ends only where linked objects are already cached or have no links.
        await LoadObjectSettings(databaseObjectName, int.MaxValue, 0);
    }
    
    /// <summary>
    /// Async load the object settings. Used when desktop should be initialized / deserialized.
    /// </summary>
    /// <param name="databaseObjectName">The technical database object name</param>
    /// <param name="levelsToLoad">The levels to load of child objects.</param>
    public async Task LoadObjectSettings(string databaseObjectName, int levelsToLoad)
    {
        // With levelsToLoad 2, the named object loads at level 0 and its linked objects at level
        // 1, while their links return at the level check; 0 or less loads nothing.
        await LoadObjectSettings(databaseObjectName, levelsToLoad, 0);
    }

    /// <summary>
    /// Async load the object settings.
    /// </summary>
    /// <param name="databaseObjectName">The technical database object name.</param>
    /// <param name="levelsToLoad">THe levels to load of child objects.</param>
    /// <param name="actualLevel">The actual level.</param>
    /// <returns></returns>
    private async Task LoadObjectSettings(string databaseObjectName, int levelsToLoad, int actualLevel)
    {
        try
        {
            // Depth cut-off for recursion through link fields.
            if (levelsToLoad <= actualLevel)
                return;
            // Names that start with one fixed four-character prefix are skipped. A name shorter
            // than four characters makes Remove throw, and the outer catch logs it.
            if (databaseObjectName.Remove(4) == NameLookup.anLZAN2gR(169994, NameLookup.ResourceSet))
                return;
            // The cache check also breaks cycles where objects link back to each other.
            if (ServerDataCacheManager.GetCache(Connector).ObjectSettings.ContainsKey(databaseObjectName))
                return;

            var serverCache = ServerDataCacheManager.GetCache(Connector);
            var hasDesignSetting = false;
            var hasStandardLayout = false;

            // First query: one field from one table, filtered by object GUID, data set name,
            // active user GUID and a fixed fourth value. Any row means a design setting exists.
            var fieldNames = new cFieldNames
            {
                NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet)
            };
            var table = new ServerConnectorDataTable(Connector, NameLookup.anLZAN2gR(160812, NameLookup.ResourceSet), fieldNames);
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(17108, NameLookup.ResourceSet), eFieldComparison.Equal,
                Connector.GetDatabaseObjectGUID(databaseObjectName)));
            filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(17088, NameLookup.ResourceSet), eFieldComparison.Equal,
                NameLookup.anLZAN2gR(91126, NameLookup.ResourceSet)));
            filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(160706, NameLookup.ResourceSet), eFieldComparison.Equal,
                Connector.GetActiveUserData().GUID));
            filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(160718, NameLookup.ResourceSet), eFieldComparison.Equal,
                NameLookup.anLZAN2gR(160736, NameLookup.ResourceSet)));
            await table.Open(filter, null);
            if (table.RowCount > 0)
                hasDesignSetting = true;

            // The standard-layout query runs only when no design setting row was found, so both
            // flags are never true together on this path.
            if (!hasDesignSetting)
            {
                fieldNames = new cFieldNames
                {
                    NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet)
                };
                table = new ServerConnectorDataTable(Connector, NameLookup.anLZAN2gR(160812, NameLookup.ResourceSet), fieldNames);
                filter = new cFilter();
                filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(17108, NameLookup.ResourceSet), eFieldComparison.Equal,
                    Connector.GetDatabaseObjectGUID(databaseObjectName)));
                filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(17088, NameLookup.ResourceSet), eFieldComparison.Equal,
                    NameLookup.anLZAN2gR(229718, NameLookup.ResourceSet)));
                filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(160706, NameLookup.ResourceSet), eFieldComparison.Equal,
                    Connector.GetActiveUserData().GUID));
                filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(160718, NameLookup.ResourceSet), eFieldComparison.Equal,
                    NameLookup.anLZAN2gR(160736, NameLookup.ResourceSet)));
                await table.Open(filter, null);
                if (table.RowCount > 0)
                    hasStandardLayout = true;
            }

            var designSetting = string.Empty;
            // Trace: design row found, so the detail is fetched; no design row and no layout row,
            // so it is fetched; layout row only, so designSetting stays an empty string.
            if ((Connector != null && !hasStandardLayout) || hasDesignSetting)
            {
                var designSettingData = await Connector.GetDatabaseObjectDesignSetting(databaseObjectName, true, true,
                    NameLookup.anLZAN2gR(91126, NameLookup.ResourceSet));
                // A null result leaves the detail null, not an empty string.
                designSetting = designSettingData?.Value;
            }

            // The list setting and the active list name are fetched on every load, whatever the
            // two flags are.
            var setting = new CObjectSetting
            {
                HasStandardLayout = hasStandardLayout,
                HasDesignSetting = hasDesignSetting,
                CurrentSettingDetail = designSetting,
                CurrentSettingList = (await Connector.GetDatabaseObjectDesignSetting(databaseObjectName, true, true,
                    NameLookup.anLZAN2gR(17128, NameLookup.ResourceSet)))?.Value,
                ActiveSettingList = await Connector.GetActiveSettingName(databaseObjectName,
                    NameLookup.anLZAN2gR(17128, NameLookup.ResourceSet))
            };
            // Another load can add this name while this one awaits; if so, the entry already there
            // is kept and this one is dropped.
            if (!serverCache.ObjectSettings.ContainsKey(databaseObjectName))
                serverCache.ObjectSettings.Add(databaseObjectName, setting);

            var fields = await Connector.GetObjectFields(databaseObjectName);

            // Where runs lazily, so a linked name cached by an earlier iteration's recursion is
            // also skipped here. Self-links and empty links are never followed.
            foreach (var field in fields.Where(f => f.Value.LinkDatabaseObject != string.Empty &&
                                                    f.Value.LinkDatabaseObject != databaseObjectName &&
                                                    !serverCache.ObjectSettings.ContainsKey(f.Value.LinkDatabaseObject)))
            {
                try
                {
                    // Each step down the link chain adds one level, which the levelsToLoad check
                    // compares against.
                    await LoadObjectSettings(field.Value.LinkDatabaseObject, levelsToLoad, actualLevel + 1);
                }
                catch (Exception ex)
                {
                    Log.Error(this, ex, category: NameLookup.anLZAN2gR(229738, NameLookup.ResourceSet));
                    // An exception with one fixed message stops work on the remaining link fields;
                    // any other exception is logged and the loop goes on.
                    if (ex.Message == NameLookup.anLZAN2gR(229778, NameLookup.ResourceSet))
                        return;
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and never rethrown, so callers' awaits complete normally; an error
            // before the Add leaves the name uncached.
            Log.Error(this, ex, ex.Message,
                NameLookup.anLZAN2gR(229738, NameLookup.ResourceSet));
        }
    }

    /// <summary>
    /// Batched variant: all queries are sent as server methods in one ExecuteAsync call. It is
    /// reached only when a bool or list argument is given, and it has no level limit.
    /// </summary>
    public async Task LoadObjectSettings(string databaseObjectName, bool loadFields = true, List<string> objectsToLoad = null)
    {
        try
        {
            // The local copy is used for some calls, while the Connector property is still read
            // for others.
            var connector = Connector;
            if (databaseObjectName.Remove(4) == NameLookup.anLZAN2gR(169994, NameLookup.ResourceSet))
                return;
            if (ServerDataCacheManager.GetCache(Connector).ObjectSettings.ContainsKey(databaseObjectName))
                return;

            var hasDesignSetting = false;
            var hasStandardLayout = false;

            var designSettingDataSet = GetOpenDataSetMethod(Connector, databaseObjectName,
                NameLookup.anLZAN2gR(91126, NameLookup.ResourceSet));
            // These callbacks set the flags once the batch has run. Both queries always run here,
            // so unlike the sequential overload, both flags can be true.
            designSettingDataSet.AfterAction = td => hasDesignSetting = td.Table.Rows.Count > 0;
            var standardLayoutDataSet = GetOpenDataSetMethod(Connector, databaseObjectName,
                NameLookup.anLZAN2gR(229718, NameLookup.ResourceSet));
            standardLayoutDataSet.AfterAction = td => hasStandardLayout = td.Table.Rows.Count > 0;

            // Its result is turned into the active list name only after the batch has executed.
            var listsDataSet = CommonServerMethods.GetActiveSettingReferenceMethod(connector, databaseObjectName,
                NameLookup.anLZAN2gR(17128, NameLookup.ResourceSet));
            var designSettingMethod = new GetDatabaseObjectDesignSettingMethod
                { DatabaseObjectName = databaseObjectName, TypeName = NameLookup.anLZAN2gR(91126, NameLookup.ResourceSet), ForApplication = true, ForUser = true };
            var listSettingMethod = new GetDatabaseObjectDesignSettingMethod
                { DatabaseObjectName = databaseObjectName, TypeName = NameLookup.anLZAN2gR(17128, NameLookup.ResourceSet), ForApplication = true, ForUser = true };

            var dsName = string.Empty;

            // After execution, only designSettingMethod and listSettingMethod are read for
            // results.
            var methods = new List<IServerMethod>
            {
                designSettingDataSet,
                standardLayoutDataSet,
                new GetDatabaseObjectDesignSettingMethod
                    { DatabaseObjectName = databaseObjectName, TypeName = NameLookup.anLZAN2gR(91126, NameLookup.ResourceSet), ForApplication = true, ForUser = true },
                new GetDatabaseObjectDesignSettingMethod
                    { DatabaseObjectName = databaseObjectName, TypeName = NameLookup.anLZAN2gR(17128, NameLookup.ResourceSet), ForApplication = true, ForUser = true },
                listsDataSet,
                designSettingMethod,
                listSettingMethod
            };

            // A field load for extra objects rides in the same batch when a list is given.
            if (objectsToLoad != null)
                methods.Add(CommonServerMethods.GetLoadFieldsMethod(connector, objectsToLoad));

            await Connector.ExecuteAsync(methods.ToArray());

            // Same rule as the sequential overload; when it fails, dsName stays an empty string.
            if ((connector != null && !hasStandardLayout) || hasDesignSetting)
                dsName = designSettingMethod.Result?.Value;

            var setting = new CObjectSetting
            {
                HasStandardLayout = hasStandardLayout,
                HasDesignSetting = hasDesignSetting,
                CurrentSettingDetail = dsName,
                ActiveSettingList = await CommonServerMethods.GetActiveSettingName(connector, listsDataSet.Result)
            };

            // A null list result leaves CurrentSettingList at its default.
            var listSetting = listSettingMethod.Result;
            if (listSetting != null)
                setting.CurrentSettingList = listSetting.Value;

            var serverCache = ServerDataCacheManager.GetCache(Connector);
            // Checked again because concurrent loads of linked objects can add the same name; the
            // first entry wins.
            if (!serverCache.ObjectSettings.ContainsKey(databaseObjectName))
                serverCache.ObjectSettings.Add(databaseObjectName, setting);

            // With loadFields false, only this object is cached and no linked objects are
            // followed.
            if(!loadFields) return;
            var fields = await connector.GetObjectFields(databaseObjectName);

            // The cache check here runs once, when ToList is called; linked names cached
            // afterwards are still caught by the callee's own ContainsKey check.
            var goodFields = fields.Where(f => f.Value.LinkDatabaseObject != string.Empty &&
                                               f.Value.LinkDatabaseObject != databaseObjectName &&
                                               !serverCache.ObjectSettings.ContainsKey(f.Value.LinkDatabaseObject)).ToList();
            // Linked objects are loaded concurrently. Each call passes loadFields on, so it binds
            // back to this overload and logs its own errors.
            await Task.Run(() => Parallel.ForEach(goodFields, async f =>
            {
                try
                {
                    await LoadObjectSettings(f.Value.LinkDatabaseObject, loadFields);
                }
                catch (Exception ex)
                {
                    Log.Error(this, ex, category: NameLookup.anLZAN2gR(229738, NameLookup.ResourceSet));
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(this, ex, ex.Message,
                NameLookup.anLZAN2gR(229738, NameLookup.ResourceSet));
        }
    }
    
    /// <summary>
    /// Builds, but does not run, a data-set query with the same four-comparison filter as the
    /// sequential overload; only the data set name varies. The caller runs it in its batch.
    /// </summary>
    private OpenDataSetMethod GetOpenDataSetMethod(IServerConnector connector, string databaseObjectName, string dataSetName)
    {
        var filterFields = new cFieldNames
        {
            NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet)
        };
        var filter = new cFilter();
        filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(17108, NameLookup.ResourceSet), eFieldComparison.Equal,
                        connector.GetDatabaseObjectGUID(databaseObjectName)));
        filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(17088, NameLookup.ResourceSet), eFieldComparison.Equal,
                        dataSetName));
        filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(160706, NameLookup.ResourceSet), eFieldComparison.Equal,
                        connector.GetActiveUserData().GUID));
        filter.Comparisons.Add(new cFilterComparison(NameLookup.anLZAN2gR(160718, NameLookup.ResourceSet), eFieldComparison.Equal,
                        NameLookup.anLZAN2gR(160736, NameLookup.ResourceSet)));

        // The query is bound to the connector's current session GUID, taken when the method is
        // built.
        return new OpenDataSetMethod(NameLookup.anLZAN2gR(160812, NameLookup.ResourceSet), 
            connector.SessionGUID, filterFields, filter, null);
    }
    
    #endregion
}
