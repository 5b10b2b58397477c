/*
 * Loads the session's startup data from the server into the shared cache held by
 * ServerDataCacheManager for this connector. Each Load method builds one server request, either a
 * data set query or a named method, and attaches an AfterAction that writes the reply into the
 * cache. The three Fetch methods collect such requests and hand them to the connector's
 * ExecuteAsync as one batch. Several Load methods read cache values such as the active user id,
 * the client info, the tables and the table groups while the request is being built, not when it
 * runs. Because of this, FetchUserInfosIntoCache must run before
 * FetchDashboardAndPluginInfosIntoCache. The static Load methods locate the cache by session GUID
 * rather than by connector.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;
using Velrinex.Database.ExtensionMethods;
using Velrinex.Types;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector.Cache;

public class ServerDataFetcher
{
    /// <summary>
    /// Stores the connector used for every request and for each cache lookup; the instance keeps no
    /// other setup.
    /// </summary>
    public ServerDataFetcher(IServerConnector serverConnector)
    {
        this.serverConnector = serverConnector;
    }

    /// <summary>
    /// Loads tables, groups, users, texts, authorizations, client and user info and server version
    /// into the cache. Each argument below is built when this call is made, so any cache value read
    /// during that build comes from the state before the batch runs.
    /// </summary>
    public async Task FetchUserInfosIntoCache()
    {
        Stopwatch stopwatch = new Stopwatch();

        try
        {
            stopwatch.Start();

            var cache = ServerDataCacheManager.GetCache(serverConnector);

            // Replaces any earlier object settings with a fresh instance for this connector before
            // the batch refills the rest of the cache.
            cache.ObjectSettings = new CObjectSettings(serverConnector);

            await serverConnector.ExecuteAsync(
                LoadTableGuids(),
                LoadTableGroups(cache),
                LoadUsers(cache),
                LoadAuthorizations(),
                LoadTables(cache),
                LoadActiveClientData(cache),
                LoadGetActiveUserData(cache),
                LoadTexts(cache),
                LoadServerVersion(cache)
            );

            await authorizationsTask;

            Log.Debug(this, $"FetchUserInfosIntoCache: Time: {stopwatch.ElapsedMilliseconds}");
        }
        finally
        {
            stopwatch = null;
        }
    }

    /// <summary>
    /// Needs ActiveUserId, ActiveClientInfo, Tables and TableGroups to be in the cache already,
    /// because LoadUserRoles, LoadClientPlugins, LoadDashboardSetting, LoadFontSettings and
    /// LoadObjectFields read them while their requests are built here.
    /// </summary>
    public async Task FetchDashboardAndPluginInfosIntoCache()
    {
        Stopwatch stopwatch = new Stopwatch();

        try
        {
            stopwatch.Start();

            var cache = ServerDataCacheManager.GetCache(serverConnector);

            await serverConnector.ExecuteAsync(
                LoadDashboardSetting(cache),
                LoadObjectFields(cache),
                LoadClientPlugins(cache),
                LoadFontSettings(cache),
                LoadUserRoles(cache)
            );

            Log.Debug(this, $"FetchDashboardAndPluginInfosIntoCache: Time: {stopwatch.ElapsedMilliseconds}");
        }
        finally
        {
            stopwatch = null;
        }
    }

    /// <summary>
    /// Does the same as FetchUserInfosIntoCache except that table groups are not loaded, so
    /// TableGroups keeps whatever value it had before.
    /// </summary>
    public async Task FetchBasicDataForMobilesIntoCache()
    {
        Stopwatch stopwatch = new Stopwatch();

        try
        {
            stopwatch.Start();

            var cache = ServerDataCacheManager.GetCache(serverConnector);

            cache.ObjectSettings = new CObjectSettings(serverConnector);

            await serverConnector.ExecuteAsync(
                LoadTableGuids(),
                LoadUsers(cache),
                LoadAuthorizations(),
                LoadTables(cache),
                LoadTexts(cache),
                LoadGetActiveUserData(cache),
                LoadActiveClientData(cache),
                LoadServerVersion(cache)
            );

            await authorizationsTask;

            Log.Debug(this, $"FetchBasicDataForMobilesIntoCache: Time: {stopwatch.ElapsedMilliseconds}");
        }
        finally
        {
            stopwatch = null;
        }
    }

    public GetClientAuthorizationsMethod LoadAuthorizations()
    {
        // AfterAction starts the fill and keeps its task. The fetch methods await that task after
        // ExecuteAsync, so the fill has finished and its exceptions reach their caller.
        return new GetClientAuthorizationsMethod(Authorization.AuthorizationGuids, Authorization.AuthorizationNames)
        {
            AfterAction = list => { FillAuthorizations(list); }
        };
    }

    /// <summary>
    /// Overwrites authorizationsTask each time it runs; a Fetch method awaits whichever task was
    /// stored last.
    /// </summary>
    void FillAuthorizations(List<string> list)
    {
        authorizationsTask = Authorization.Set(serverConnector, list);
    }


    /// <summary>
    /// Stores the client info reply as it arrives; LoadFontSettings later reads its Type, Parent
    /// and GUID.
    /// </summary>
    public GetActiveClientDataMethod LoadActiveClientData(ServerDataCache initialCacheData) => new()
    {
        AfterAction = activeClientInfo =>
        {
            initialCacheData.ActiveClientInfo = activeClientInfo;
        },
    };

    /// <summary>
    /// ShouldExecute is read from the connector's feature check once, when the request is built. If
    /// the feature is missing, ServerVersion and ServerPluginVersions keep their earlier values.
    /// </summary>
    public GetServerVersionMethod LoadServerVersion(ServerDataCache initialCacheData) => new()
    {
        AfterAction = serverVersionInfo =>
        {
            initialCacheData.ServerVersion = serverVersionInfo.ServerVersion;
            initialCacheData.ServerPluginVersions = serverVersionInfo.PluginVersions;
        },
        ShouldExecute = serverConnector.IsFeatureSupported(Features.GetServerVersion),
    };

    /// <summary>
    /// Builds a name to GUID lookup from only two columns of pTableNames. It gets the cache again
    /// inside the callback instead of receiving it as a parameter.
    /// </summary>
    public OpenDataSetMethod LoadTableGuids()
    {
        Velrinex.Database.cFieldNames fieldList = null;

        fieldList = new cFieldNames()
        {
            nameof(pTableNames.cGUID),
            nameof(pTableNames.cName)
        };

        return new OpenDataSetMethod(nameof(pTableNames), this.serverConnector.SessionGUID, fieldList, null, null)
        {
            AfterAction = (TableData tableData) =>
            {
                var cache = ServerDataCacheManager.GetCache(serverConnector);


                foreach (var row in tableData.Table.Rows)
                {
                    // Uses the indexer, so a table name that occurs twice keeps the GUID from the
                    // last row.
                    cache.TableNameToGuid[row[nameof(pTableNames.cName)].ToString()] = row[nameof(pTableNames.cGUID)].ToString();
                }
            }
        };
    }

    /// <summary>
    /// Replaces TableGroups with the groups sorted by position. LoadObjectFields later uses their
    /// ids as the whitelist of allowed groups.
    /// </summary>
    public OpenDataSetMethod LoadTableGroups(ServerDataCache initialCacheData)
    {
        Velrinex.Database.cFieldNames fieldList = new cFieldNames()
        {
            nameof(pTableGroups.cGUID),
            nameof(pTableGroups.cName),
            nameof(pTableGroups.cPosition)
        };

        return new OpenDataSetMethod(nameof(pTableGroups), serverConnector.SessionGUID, fieldList, null, null)
        {
            AfterAction = tableData =>
            {
                // Throws if a GUID cell cannot be parsed as a Guid or a position cell is not an
                // integer string. OrderBy is stable, so groups with the same position stay in row
                // order.
                initialCacheData.TableGroups = tableData.Table.Rows
                        .Select(r =>
                        new TableGroup()
                        {
                            Id = new Guid(r[nameof(pTableGroups.cGUID)].ToString()),
                            Name = r[nameof(pTableGroups.cName)].ToString(),
                            Position = Convert.ToInt32(r[nameof(pTableGroups.cPosition)].ToString())
                        })
                    .OrderBy(g => g.Position)
                    .ToList();
            }
        };
    }

    /// <summary>
    /// Filters on the ActiveUserId present at build time, so LoadUsers must already have filled it.
    /// The role GUIDs become UserRoles as plain strings.
    /// </summary>
    public OpenDataSetMethod LoadUserRoles(ServerDataCache initialCacheData)
    {
        Velrinex.Database.cFilter filter = new cFilter();
        filter.Comparisons.Add(new cFilterComparison(pUserRoleLinks.cUserGUID, eFieldComparison.Equal, initialCacheData.ActiveUserId));

        Velrinex.Database.cFieldNames fieldList = new cFieldNames()
        {
            nameof(pUserRoleLinks.cUserRoleGUID)
        };

        return new OpenDataSetMethod(nameof(pUserRoleLinks), serverConnector.SessionGUID, fieldList, filter, null)
        {
            AfterAction = td =>
            {
                initialCacheData.UserRoles = td.Table.Rows.Select(r => r[nameof(pUserRoleLinks.cUserRoleGUID)].ToString()).ToList();
            }
        };
    }

    /// <summary>
    /// Appends the active user's plugin files to PluginFiles and leaves earlier entries in place.
    /// </summary>
    public OpenDataSetMethod LoadClientPlugins(ServerDataCache initialCacheData)
    {
        Velrinex.Database.cFilter filter = new cFilter();
        filter.Comparisons.Add(new cFilterComparison(pClientPluginLinks.cUserGUID, eFieldComparison.Equal, initialCacheData.ActiveUserId));

        Velrinex.Database.cFieldNames fieldList = new cFieldNames()
        {
            nameof(pClientPluginLinks.cUserGUID),
            nameof(pClientPluginLinks.cPluginFile)
        };

        return new OpenDataSetMethod(nameof(pClientPluginLinks), serverConnector.SessionGUID, fieldList, filter, null)
        {
            AfterAction = td =>
            {
                // Where is evaluated lazily while the loop adds, so a file that appears twice in
                // one reply is also added only once, provided Exists sees the earlier Add.
                foreach (var row in td.Table.Rows.Where(r => !initialCacheData.PluginFiles.Exists(r[nameof(pClientPluginLinks.cPluginFile)].ToString())))
                {
                    initialCacheData.PluginFiles.Add(row[nameof(pClientPluginLinks.cPluginFile)].ToString());
                }
            }
        };
    }

    /// <summary>
    /// Returns null, so no request is made, when pUsers has no cached object fields or those fields
    /// lack the refresh column. Callers must check for null, and the method only works after
    /// LoadObjectFields has filled ObjectFields.
    /// </summary>
    public OpenDataSetMethod LoadRefreshDesigns(ServerDataCache initialCacheData)
    {
        CObjectFields objectFields;

        cFieldNames _fieldList = null;

        if (!ServerDataCacheManager.GetCache(serverConnector).ObjectFields.TryGetValue(nameof(pUsers), out objectFields))
        {
            return null;
        }

        if (objectFields.ObjectFields.Exists(Velrinex.Database.pUsers.cRefreshOnChangeArg))
        {
            _fieldList = new cFieldNames() { Velrinex.Database.pUsers.cRefreshOnChangeArg };
        }
        else
        {
            return null;
        }


        cFilter filter = new cFilter();
        filter.Comparisons.Add(new cFilterComparison(pUsers.cGUID, eFieldComparison.Equal, initialCacheData.ActiveUserId));


        return new OpenDataSetMethod(nameof(pUsers), serverConnector.SessionGUID, _fieldList, filter, null)
        {
            AfterAction = td =>
            {
                // An empty result sets RefreshDesigns to false; otherwise the flag is read from
                // the first row only.
                initialCacheData.RefreshDesigns = td.Table.Rows.Count > 0 && td.Table.Rows[0].Field<bool>(Velrinex.Database.pUsers.cRefreshOnChangeArg);
            }
        };
    }

    /// <summary>
    /// Reads the font name and size from the first pSettingValues row that matches the active
    /// client, or the client's parent for a client group. A null field list requests all columns,
    /// which is why the callback checks whether each field exists.
    /// </summary>
    public OpenDataSetMethod LoadFontSettings(ServerDataCache initialCacheData)
    {
        cFilter filter = new cFilter();
        // ActiveClientInfo must already be set by LoadActiveClientData; it is read here when the
        // request is built.
        filter.Comparisons.Add(initialCacheData.ActiveClientInfo.Type == EnumActiveClientInfoTypeBase.EacitClientGroup
            ? new cFilterComparison(pSettingValues.cGUID, eFieldComparison.Equal, initialCacheData.ActiveClientInfo.Parent)
            : new cFilterComparison(pSettingValues.cGUID, eFieldComparison.Equal, initialCacheData.ActiveClientInfo.GUID));

        return new OpenDataSetMethod(nameof(pSettingValues), serverConnector.SessionGUID, null, filter, null)
        {
            AfterAction = td =>
            {
                bool fontNameSupported = false;

                bool fontSizeTypeSupported = false;

                if (td.Table.Rows.Count > 0)
                {
                    IDataRow dr = td.Table.Rows[0];

                    if (td.Fields.Exists(pSettingValues.cNameGUID))
                    {
                        object nameValue = dr.Field<object>(Velrinex.Database.pSettingValues.cNameGUID);

                        // Both a null reference and a database null count as not set, so the
                        // cached name is then cleared further down.
                        if ((nameValue != null) && !VelrinexConvert.IsDbNull(nameValue))
                        {
                            string font = nameValue as string;

                            if (font != null)
                            {
                                fontNameSupported = true;
                                initialCacheData.FontName = font;
                            }
                        }
                    }

                    if (td.Fields.Exists(pSettingValues.cValueType))
                    {
                        object sizeValue = dr.Field<object>(Velrinex.Database.pSettingValues.cValueType);

                        if ((sizeValue != null) && !VelrinexConvert.IsDbNull(sizeValue))
                        {
                            // Any conversion failure is ignored and handled like a missing value.
                            try
                            {
                                int size = VelrinexConvert.ToInt32(sizeValue);

                                // Only sizes above 5 are kept. For example, a stored 4 leaves
                                // fontSizeTypeSupported false, and FontSize ends up as 0.
                                if (size > 5)
                                {
                                    fontSizeTypeSupported = true;
                                    initialCacheData.FontSize = size;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }

                // Each value that was not found is reset, so a stale font from an earlier load
                // does not survive an empty or partial reply.
                if (!fontNameSupported)
                {
                    initialCacheData.FontName = null;
                }

                if (!fontSizeTypeSupported)
                {
                    initialCacheData.FontSize = 0;
                }
            }
        };
    }

    /// <summary>
    /// Static, so the cache is found by session GUID when the reply arrives. The filter is created
    /// with no comparisons, so every repository row is requested.
    /// </summary>
    public static OpenDataSetMethod LoadPluginRepositoryPaths(string sessionGuid)
    {
        Velrinex.Database.cFilter filter = null;

        Velrinex.Database.cFieldNames fieldList = null;

        filter = new Velrinex.Database.cFilter();

        fieldList = new Velrinex.Database.cFieldNames()
        {
            nameof(pPluginRepositories.cRepositoryName),
            nameof(pPluginRepositories.cUrl)
        };

        return new OpenDataSetMethod(nameof(pPluginRepositories), sessionGuid, fieldList,  filter, null)
        {
            AfterAction = td =>
            {
                ServerDataCache cache = ServerDataCacheManager.GetCache(sessionGuid);

                // Skips rows with an empty URL and rows whose repository name is already present.
                // The check is lazy, so a name that repeats in one reply is not added a second
                // time and Add never sees a duplicate key.
                foreach (var row in td.Table.Rows.Where(r => !cache.PluginRepositoryUrls.ContainsKey(r[nameof(pPluginRepositories.cRepositoryName)].ToString())
                    && r[nameof(pPluginRepositories.cUrl)].ToString() != string.Empty))
                {
                    cache.PluginRepositoryUrls.Add(
                        row[nameof(pPluginRepositories.cRepositoryName)].ToString(),
                        row[nameof(pPluginRepositories.cUrl)].ToString());
                }
            }
        };
    }

    /// <summary>
    /// Static variant of LoadClientPlugins that takes the user and session GUIDs directly instead
    /// of reading the active user from the cache.
    /// </summary>
    public static OpenDataSetMethod LoadUserPlugins(string userGuid, string sessionGuid)
    {

        Velrinex.Database.cFilter filter = null;

        Velrinex.Database.cFieldNames fieldList = null;

        filter = new Velrinex.Database.cFilter();

        fieldList = new Velrinex.Database.cFieldNames()
        {
            nameof(pClientPluginLinks.cUserGUID),
            nameof(pClientPluginLinks.cPluginFile)
        };

        filter.Comparisons.Add(new cFilterComparison(pClientPluginLinks.cUserGUID, eFieldComparison.Equal, userGuid));

        return new OpenDataSetMethod(nameof(pClientPluginLinks), sessionGuid, fieldList, filter, null)
        {
            AfterAction = td =>
            {
                ServerDataCache cache = ServerDataCacheManager.GetCache(sessionGuid);

                foreach(var row in td.Table.Rows.Where(r => !cache.PluginFiles.Exists(r[nameof(pClientPluginLinks.cPluginFile)].ToString())))
                {
                    cache.PluginFiles.Add(row[nameof(pClientPluginLinks.cPluginFile)].ToString());
                }
            }
        };
    }

    /// <summary>
    /// Adds one OR comparison per role GUID, so a plugin linked to any of the roles matches. The
    /// files are merged into PluginFiles without duplicates, in the same way as LoadUserPlugins.
    /// </summary>
    public static OpenDataSetMethod LoadUserRolePlugins(List<string> userRoles, string sessionGuid)
    {
        Velrinex.Database.cFilter filter = new Velrinex.Database.cFilter();
        foreach (string roleGuidString in userRoles)
        {
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, pUserRolePluginLinks.cUserRoleGUID, eFieldComparison.Equal, roleGuidString));
        }

        Velrinex.Database.cFieldNames fieldList = new Velrinex.Database.cFieldNames()
        {
            nameof(pUserRolePluginLinks.cUserRoleGUID),
            nameof(pUserRolePluginLinks.cPluginFile)
        };

        return new OpenDataSetMethod(nameof(pUserRolePluginLinks), sessionGuid, fieldList, filter, null)
        {
            AfterAction = td =>
            {
                ServerDataCache cache = ServerDataCacheManager.GetCache(sessionGuid);

                foreach (var row in td.Table.Rows.Where(r => !cache.PluginFiles.Exists(r[nameof(pUserRolePluginLinks.cPluginFile)].ToString())))
                {
                    cache.PluginFiles.Add(row[nameof(pUserRolePluginLinks.cPluginFile)].ToString());
                }
            }
        };
    }

    /// <summary>
    /// Requests the table metadata and turns each row into a Table with a permission set and an
    /// optional shortcut. Tables is replaced as a whole, while Permissions is updated entry by
    /// entry.
    /// </summary>
    public OpenDataSetMethod LoadTables(ServerDataCache initialCacheData)
    {
        cFieldNames fieldList = new Velrinex.Database.cFieldNames();

        fieldList.AddField(nameof(pTableNames.cGUID));
        fieldList.AddField(nameof(pTableNames.cName));
        fieldList.AddField(nameof(pTableNames.cTableGUID));
        fieldList.AddField(nameof(pTableNames.cDescriptionSTID));
        fieldList.AddField(nameof(pTableNames.cDescriptionPluralSTID));
        fieldList.AddField(nameof(pTableNames.cTableGroupGUID));
        fieldList.AddField(nameof(pTableNames.cIsFolder));
        fieldList.AddField(nameof(pTableNames.cCanAddNew));
        fieldList.AddField(nameof(pTableNames.cCanEdit));
        fieldList.AddField(nameof(pTableNames.cCanDelete));
        fieldList.AddField(nameof(pTableNames.cShowInMenu));
        fieldList.AddField(nameof(pTableNames.cIsBlockedForActualClient));
        fieldList.AddField(nameof(pTableNames.cIcon));
        fieldList.AddField(nameof(pTableNames.cIsSystemTable));
        fieldList.AddField(nameof(pTableNames.cIsBIObject));
        fieldList.AddField(nameof(pTableNames.cShortCutKey));
        fieldList.AddField(nameof(pTableNames.cAlt));
        fieldList.AddField(nameof(pTableNames.cControl));
        fieldList.AddField(nameof(pTableNames.cShift));

        return new OpenDataSetMethod(nameof(pTableNames), serverConnector.SessionGUID, fieldList, null, null)
        {
            AfterAction = tableData =>
            {
                List<Table> tables = new List<Table>();

                foreach (var r in tableData.Table.Rows)
                {
                    DatabaseObjectKeyListItem shortCutKeyList = null;

                    // A shortcut is built only for tables shown in the menu that have a non-empty
                    // key; in every other case shortCutKeyList stays null.
                    if (VarToBool(r[nameof(pTableNames.cShowInMenu)]))
                    {
                        if (r[nameof(pTableNames.cShortCutKey)].ToString().Length > 0)
                        {
                            shortCutKeyList = new DatabaseObjectKeyListItem()
                            {
                                Alt = VarToBool(r[nameof(pTableNames.cAlt)]),
                                Control = VarToBool(r[nameof(pTableNames.cControl)]),
                                Shift = VarToBool(r[nameof(pTableNames.cShift)]),
                                Key = r[nameof(pTableNames.cShortCutKey)].ToString(),
                                DatabaseObjectName = r[nameof(pTableNames.cName)].ToString(),
                                CaptionSingular = r[nameof(pTableNames.cDescriptionSTID)].ToString(),
                                CaptionPlural = r[nameof(pTableNames.cDescriptionPluralSTID)].ToString(),
                                IsBIObject = r[nameof(pTableNames.cIsBIObject)].ToString()
                            };
                        }
                    }

                    // Each flag adds one bit. For example, a row with ShowInMenu 1, CanEdit 0,
                    // CanDelete 1 and CanAddNew 0 gets Show | Delete.
                    Permissions permissions = Permissions.None;

                    if (VarToBool(r[nameof(pTableNames.cShowInMenu)]))
                        permissions |= Permissions.Show;

                    if (VarToBool(r[nameof(pTableNames.cCanEdit)]))
                        permissions |= Permissions.Edit;

                    if (VarToBool(r[nameof(pTableNames.cCanDelete)]))
                        permissions |= Permissions.Delete;

                    if (VarToBool(r[nameof(pTableNames.cCanAddNew)]))
                        permissions |= Permissions.AddNew;

                    Table table = new Table(r, permissions, shortCutKeyList);

                    tables.Add(table);

                    // Keyed by table name, so a repeated name keeps the permissions of the last
                    // row, and tables missing from this reply keep their older entries.
                    initialCacheData.Permissions[table.Name] = permissions;
                }

                initialCacheData.Tables = tables;
            }
        };
    }

    /// <summary>
    /// Requests the texts for the login language and for the default language in one query by
    /// joining two OR comparisons on the language GUID. If both languages are the same, the two
    /// comparisons are identical.
    /// </summary>
    public OpenDataSetMethod LoadTexts(ServerDataCache initialCacheData)
    {
        cFilter filter = null;

        // Resolves the login's language string id to its server GUID; this happens when the
        // request is built.
        Guid GUID = LanguageHelper.GetLanguageByStringId(serverConnector.LoginData.Language).ServerID;

        filter = new cFilter();
        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, pGlobalTexts.cLanguageGUID, eFieldComparison.Equal, GUID.ToString()));
        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, pGlobalTexts.cLanguageGUID, eFieldComparison.Equal, LanguageHelper.DefaultLanguage.ServerID.ToString()));

        return new OpenDataSetMethod("pGlobalTexts", serverConnector.SessionGUID, null, filter, null)
        {
            AfterAction = tableData =>
            {
                GlobalTexts texts = new GlobalTexts();
                foreach (var row in tableData.Table.Rows)
                {
                    // Texts are stored per language GUID, so both language sets stay apart inside
                    // GlobalTexts.
                    texts.AddText(row[nameof(pGlobalTexts.cLanguageGUID)].ToString(), row[nameof(pGlobalTexts.cName)].ToString(), row[nameof(pGlobalTexts.cText)].ToString());
                }
                initialCacheData.GlobalTexts = texts;
            }
        };
    }

    /// <summary>
    /// Loads every user, sets Users and fills ActiveUserId and IsAdmin for the logged-in user.
    /// Other requests later read ActiveUserId.
    /// </summary>
    public OpenDataSetMethod LoadUsers(ServerDataCache initialCacheData)
    {
        // Images are converted only on Windows; on any other platform each user's Image stays
        // null.
        bool toBitmap = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        cFieldNames fieldList = null;

        fieldList = new Velrinex.Database.cFieldNames()
        {
            nameof(pUsers.cGUID),
            nameof(pUsers.cUserImage),
            nameof(pUsers.cName),
            nameof(pUsers.cIsAdmin)
        };

        return new OpenDataSetMethod(nameof(pUsers), serverConnector.SessionGUID, fieldList, null, null)
        {
            AfterAction = tableData =>
            {
                List<User> users = new List<User>();

                var loadedUsers = tableData.Table.Rows
                    .Select(row =>
                    {
                        var user = new User
                        {
                            GUID = row[nameof(pUsers.cGUID)].ToString(),
                            Name = row[nameof(pUsers.cName)].ToString(),
                            IsAdmin = bool.Parse(row[nameof(pUsers.cIsAdmin)].ToString())
                        };
                        user.Image = toBitmap ? Velrinex.Client.Common.IO.Factory.ConvertImage(row[nameof(pUsers.cUserImage)]) : null;
                        return user;
                    });

                // Select is lazy, so each image is converted during this loop rather than when
                // loadedUsers is assigned.
                foreach (var user in loadedUsers)
                {
                    var image = user.Image;

                    // Each non-null image is frozen before the user is stored in the cache.
                    if (image != null)
                    {
                        image.Freeze();
                    }

                    users.Add(user);

                    // Matches the login name ignoring case through ToLower. If no user matches,
                    // ActiveUserId and IsAdmin keep their previous values; if several match, the
                    // last one wins.
                    if (user.Name.ToLower() == serverConnector.LoginData.Username.ToLower())
                    {
                        initialCacheData.ActiveUserId = user.GUID;
                        initialCacheData.IsAdmin = user.IsAdmin;
                    }
                }

                initialCacheData.Users = users;
            }
        };
    }

    /// <summary>
    /// Builds the set of object names whose field definitions are requested: a fixed list, the
    /// preloaded design objects and a selection of tables. The set drops repeated names. Tables and
    /// TableGroups must already be cached, because they are read here.
    /// </summary>
    public GetObjectFieldsMethod LoadObjectFields(ServerDataCache initialCacheData)
    {
        var hashSet = new System.Collections.Generic.HashSet<string>
        {
            nameof(pDataObjectDesignSettings),
            nameof(pTableNames),
            nameof(pUsers),
            nameof(pObjectsSettings),
            nameof(pUserRoles),
            nameof(pSettings),
            nameof(pObjectsSettings)
        };

        hashSet.UnionWith(DesignSettings.PreloadedDataObjects);

        // Table group ids are compared ignoring case, because the table row stores its group GUID
        // as text.
        System.Collections.Generic.HashSet<string> dataObjectWhitelist = new System.Collections.Generic.HashSet<string>(
            initialCacheData.TableGroups
                .Select(t => t.Id.ToString()),
            StringComparer.OrdinalIgnoreCase
        );

        // Keeps a table only if its group is known, both flags are non-null, and it is shown in
        // the menu or blocked for the client. For example, ShowInMenu false with IsBlocked true
        // passes, while a null ShowInMenu drops the table.
        var tableNames = initialCacheData.Tables
            .Where(tableGroup => dataObjectWhitelist.Contains(tableGroup.DataRow[nameof(pTableNames.cTableGroupGUID)].ToString()))
            .Where(table => !VelrinexConvert.IsDbNull(table.DataRow[nameof(pTableNames.cShowInMenu)]))
            .Where(table => !VelrinexConvert.IsDbNull(table.DataRow[nameof(pTableNames.cIsBlockedForActualClient)]))
            .Where(table => VelrinexConvert.ToBoolean(table.DataRow[nameof(pTableNames.cShowInMenu)]) || VelrinexConvert.ToBoolean(table.DataRow[nameof(pTableNames.cIsBlockedForActualClient)]))
            .Select(t => t.Name);

        hashSet.UnionWith(tableNames);

        return new GetObjectFieldsMethod(hashSet.ToList())
        {
            AfterAction = objectFields =>
            {
                this.FillObjectFields(objectFields);
            }
        };
    }

    /// <summary>
    /// TryAdd keeps the first definition stored for a name, but ServerObjects receives an entry for
    /// every returned object, even when the name was already cached.
    /// </summary>
    private void FillObjectFields(List<CObjectFields> objectFields)
    {
        ServerDataCache cache = ServerDataCacheManager.GetCache(this.serverConnector);

        foreach (var objectField in objectFields)
        {
            cache.ObjectFields.TryAdd(objectField.ObjectName, objectField);
            cache.ServerObjects.Add(new CServerObject()
            {
                Name = objectField.ObjectName,
                IsDocumentObject = objectField.ObjectFields.IsDocumentItem()
            });
        }
    }

    /// <summary>
    /// Reads the user's start page setting for pDataObjectDesignSettings and stores the returned
    /// JSON text unchanged. It needs ActiveUserId and the table GUID lookup at build time.
    /// </summary>
    public GetSettingMethod LoadDashboardSetting(ServerDataCache initialCacheData)
    {
        // Resolves the GUID through the connector; the name to GUID cache filled by LoadTableGuids
        // is one source it can draw on.
        string tableGuid = serverConnector.GetDatabaseObjectGUID(nameof(pDataObjectDesignSettings));

        cFilter filter = new cFilter();

        filter.Comparisons.Add(new cFilterComparison(pSettings.cTableGUID, eFieldComparison.Equal, tableGuid));
        filter.Comparisons.Add(new cFilterComparison(pTables.cName, eFieldComparison.Equal, "Settings"));
        filter.Comparisons.Add(new cFilterComparison(pSettings.cUserGUID, eFieldComparison.Equal, initialCacheData.ActiveUserId));
        filter.Comparisons.Add(new cFilterComparison(pSettings.cName, eFieldComparison.Equal, "UserStartPage"));

        return new GetSettingMethod(nameof(pSettings), serverConnector.SessionGUID, new cFieldNames() { nameof(pSettings.cValue) }, filter)
        {
            AfterAction = settingsJson =>
            {
                initialCacheData.DefaultDashboardJson = settingsJson;
            }
        };
    }

    /// <summary>
    /// Stores the active user info from the batch reply in the cache.
    /// </summary>
    public GetActiveUserDataMethod LoadGetActiveUserData(ServerDataCache initialCacheData) => new()
    {
        AfterAction = activeUserInfo =>
        {
            initialCacheData.ActiveUserInfo = activeUserInfo;
        },
    };

    /// <summary>
    /// Delegates to the design settings held in the cache, which produce their own list of
    /// requests. The caller runs them; nothing is executed here.
    /// </summary>
    public async Task<List<IServerMethod>> LoadDesignSettings(ServerDataCache initialCacheData)
    {
        var typedDataSet = await ServerDataCacheManager.GetCache(serverConnector).DesignSettings.GetInitializeMethods(serverConnector);

        return typedDataSet;
    }

    /// <summary>
    /// Runs the request outside any batch through CallMethodAsync. The new method has no
    /// AfterAction, so the result is returned but not written to the cache.
    /// </summary>
    public async Task<IActiveUserInfo> GetActiveUserInfoAsync()
    {
        GetActiveUserDataMethod method = new GetActiveUserDataMethod();
        var userInfo = await CallMethodAsync<ActiveUserInfo>(method).ConfigureAwait(false);

        return userInfo;
    }

    /// <summary>
    /// Converts a cell to bool. Null, database null and anything whose text is "0" give false, and
    /// text "1" gives true. Any other value is cast directly, so a true bool works, but a string
    /// such as "True" or a number such as 2 throws InvalidCastException.
    /// </summary>
    bool VarToBool(object value)
    {
        if ((null == value)
            || value == (object)Velrinex.Client.Common.DataLayer.Factory.DBNull().Value
            || value.Equals(Velrinex.Client.Common.DataLayer.Factory.DBNull().Value)
            || (0).ToString() == value.ToString())
        {
            return false;
        }

        if ((1).ToString() == value.ToString())
        {
            return true;
        }

        return (bool)value;
    }

    /// <summary>
    /// Sends one named method with its data for this connector's session and returns the raw reply
    /// text.
    /// </summary>
    private async Task<string> ExecuteMethodAsync(JsonMethod method)
    {
        return await serverConnector.DoMethod(serverConnector.SessionGUID, method.Name, method.Data);
    }

    /// <summary>
    /// Runs the full cycle for one method on a thread pool task: build the call parameters, wrap
    /// them as JSON, send them, parse the reply with ProcessResult and then invoke AfterAction if
    /// one is set. AfterAction therefore runs on that pool thread before the caller sees the
    /// result.
    /// </summary>
    Task<T> CallMethodAsync<T>(IServerMethod<T> method)
    {
        return Task.Run(async () =>
        {
            MethodCallParams methodCallParams = method.GetMethodCallParams();

            var news = await ExecuteMethodAsync(JsonMethod.FromMethodCallParams(methodCallParams));

            T result = method.ProcessResult(news);

            var action = method.AfterAction;

            action?.Invoke(result);

            return result;
        });
    }

    /// <summary>
    /// Used for every request, for session GUIDs and for each cache lookup made by the instance
    /// methods.
    /// </summary>
    protected IServerConnector serverConnector;

    /// <summary>
    /// Starts as a completed task, so a Fetch method can await it even when no authorization fill
    /// has been started yet.
    /// </summary>
    private Task authorizationsTask = Task.CompletedTask;
}
