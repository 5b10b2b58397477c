using Velrinex.Client.Common.Database;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Threading;
using Velrinex.Database;
using cFilterComparison = Velrinex.Database.cFilterComparison;
using cFilter = Velrinex.Database.cFilter;
using cTools = Velrinex.Client.Common.Database.cTools;
using Velrinex.Types;
using System.Xml.Serialization;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO.Interfaces;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Client.Common.ServerConnector.Types;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Interfaces;
using Velrinex.Client.Common.Utils.Timer;
using DBNull = Velrinex.Types.DBNull;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        public IServiceClient ServiceClient
        {
            get => hvM8tmevQV;
            set => hvM8tmevQV = value;
        }

        public async Task<string> GetServerVersion()
        {
            // This call is awaited before the client info is read, and the version comes from that
            // info.
            await ServiceClient.Jpg6rFnvYCoAN45HIC();
            var clientInfo = await ServiceClient.DlmhO9F3Ayt();
            return clientInfo.ServerVersion.ToString();
        }

        public string SessionGUID
        {
            get => Kwl8O88Hli;
            private set => Kwl8O88Hli = value;
        }

        public async Task SetDatabaseObjectFieldsAndChilds(string databaseObjectName)
        {
            await Utils(databaseObjectName, new List<string>(), GetObjectFieldsAndChildsInList(databaseObjectName));
            return;
        }

        public async Task SetDatabaseObjectFieldsAndChildsNotInList(IEnumerable<string> databaseObjects)
        {
            // The sequence is materialized once so First and Skip do not enumerate it twice. An
            // empty sequence makes First throw.
            var list = databaseObjects as IList<string> ?? databaseObjects.ToList();
            await Utils(list.First(), list.Skip(1));
            return;
        }

        public async Task SetDatabaseObjectFieldsAndChilds(List<string> databaseObjectNames)
        {
            try
            {
                // The first name is the main object and the rest follow it. An empty list throws
                // in First, and that is logged here rather than passed to the caller.
                await Utils(databaseObjectNames.First(), databaseObjectNames.Skip(1));
            }
            catch (Exception ex)
            {
                Log.Error(this, ex);
            }
            return;
        }

        public bool ShowMessageBoxOnError
        {
            get => yDX8RxFyV1;
            set => yDX8RxFyV1 = value;
        }

        [UsedByPlugins]
        public event AfterDatabaseObjectChangedEventHandler AfterDatabaseObjectChanged
        {
            add
            {
                // Subscribers are added without a lock: the combined delegate is only published if
                // the field still holds the value it was built from, otherwise the loop retries
                // with the newer value so concurrent adds are not lost.
                AfterDatabaseObjectChangedEventHandler current = mm98mElS0F, previous;
                do
                {
                    previous = current;
                    var combined = (AfterDatabaseObjectChangedEventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref mm98mElS0F, combined, previous);
                } while (current != previous);
            }
            remove
            {
                // Same compare-and-swap retry as in add, so a concurrent add or remove cannot be
                // overwritten by this removal.
                AfterDatabaseObjectChangedEventHandler current = mm98mElS0F, previous;
                do
                {
                    previous = current;
                    var reduced = (AfterDatabaseObjectChangedEventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref mm98mElS0F, reduced, previous);
                } while (current != previous);
            }
        }

        public async Task SwitchClient(string clientGuid, bool updateUsersTable)
        {
            // The timezone is only taken over when the scalar comes back as an int; any other
            // result leaves the current value.
            var data = await cTools.ExecuteScalar("select max(processtime) from serverte");

            if (data is int timezone)
                cTools.Timezone = timezone;

            // Without updateUsersTable only the timezone is refreshed.
            if (updateUsersTable == false)
                return;

            var dnValue = Velrinex.Client.Common.DataLayer.Factory.DBNull().Value;
            var cClient = await ServiceClient.FLBSmoZrAoj(clientGuid, true);
            // If the server returns no client for the guid, nothing is written.
            if (cClient == null)
                return;

            try
            {
                // The application type keeps this default, and the device type stays empty, unless
                // the user row exists and has a non-empty value in the checked field.
                string applicationType = PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9008),
                    deviceType = string.Empty;
                {
                    DatabaseObject dboClient = null,
                        dboUser = await LoadDatabaseObject(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10746));

                    if (dboUser.MoveFirst())
                    {
                        if (dboUser.GetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6534)) != string.Empty)
                        {
                            dboClient = dboUser.GetChildrenListItem(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(7696));
                            applicationType = dboUser.GetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6950));
                            deviceType = dboClient.GetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10778));
                        }
                        dboUser.Update();
                    }

                    // Both objects are destroyed even when no row was found; the client object may
                    // still be null here.
                    dboUser.Destroy();
                    dboClient?.Destroy();
                }

                cFilter filter = new cFilter();
                filter.Add(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(5996),
                    eFieldComparison.Equal,
                    SessionGUID);
                DatabaseObject dboClients = await LoadDatabaseObject(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(2090),
                    filter);
                // The session's row is written only if it already exists; nothing is inserted when
                // the filter finds no row.
                if (dboClients.MoveFirst())
                {
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10738),
                        cClient.DeviceId.ToString());
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10770),
                        DeviceName);
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10394),
                        Environment.UserName);
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10786),
                        deviceType);
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10818),
                        applicationType);
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10442), 0.ToString());
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(1464),
                        dnValue.ToString());
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(298), SessionGUID);
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(5996), SessionGUID);
                    dboClients.SetString(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10826),
                        dnValue.ToString());

                    dboClients.Update();
                }

                dboClients.Destroy();

                await cTools.GetList(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9962),
                    PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(2090),
                    PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9506));
            }
            catch (Exception exc)
            {
                // Any failure while updating the tables is logged and swallowed, so callers cannot
                // tell whether the switch wrote anything.
                Log.Error(this, exc);
            }
            return;
        }

        public void Synchronize() { }

        public async Task UpdateDatabaseObjectDesignByNameSetting(string databaseObjectName, bool forApplicationType, string name, string typeName, string value)
        {
            var designByNameId = await GetDesignbyNameId(new TableFieldName(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(1672),
                PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(2090)), databaseObjectName, forApplicationType);
            // int.MinValue from the lookup means no design entry exists yet, so a new entry is
            // added instead of an update.
            if (designByNameId != int.MinValue)
                await UpdateEntry(new TableFieldName(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9946), PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(1672)),
                    new Dictionary<string, string>
                    {
                        {
                            PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(1672),
                            designByNameId.ToString()
                        },
                        {
                            PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9946),
                            name
                        }
                    },
                    new Dictionary<string, string>
                    {
                        {
                            PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9978),
                            typeName
                        },
                        {
                            PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10810),
                            value
                        }
                    });
            else
                await AddEntry(new TableFieldName(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9946), PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(1672)),
                    new Dictionary<string, string>
                    {
                        {
                            PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9946),
                            name
                        }
                    },
                    new Dictionary<string, string>
                    {
                        {
                            PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(1672),
                            designByNameId.ToString()
                        },
                        {
                            PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9978),
                            typeName
                        },
                        {
                            PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10810),
                            value
                        }
                    });
            return;
        }

        public async Task UpdateUserAccountSettings(string oldPassword, string newPassword)
        {
            int userId = await ServiceClient.Z6K7C6sNu9YPQ9glCV6(oldPassword, newPassword);
            // A user id of -1 is the server's failure signal and is turned into a ServerException.
            if (userId == -1)
                throw new ServerException(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(8216));
        }

        public async Task<bool> ComparePasswords(string password)
        {
            var result = await ServiceClient.QEwUNE5uXAlMMobRTrA(password);
            // Anything that is not a bool, including null, counts as no match.
            return result as bool? != null && (bool)result;
        }

        public TimeSpan TimeoutProcess => bJnA7YPVll;

        public TimeSpan TimeoutAction => JNwAaO0V8C;

        public TimeSpan TimeoutDocumentUpload => tibAnV3JVD;

        public TimeSpan TimeoutDocumentDownload => BqqAEkaC8g;

        public TimeSpan TimeoutDeleteRecord => SalAgBsa8R;

        public TimeSpan TimeoutReports => STtAumsJpT;

        public TimeSpan TimeoutWorkflowStates => qolALVqy8X;

        /// <summary>
        /// Convert DbType to bool- value
        /// </summary>
        private bool VarToBool(object value)
        {
            // Null and the data layer's DBNull both count as false. Then the string forms 1 and 0
            // are checked, and any other value must be a real bool or the cast throws.
            if (value == null || value.Equals(Velrinex.Client.Common.DataLayer.Factory.DBNull().Value)) return false;

            if (value.ToString() == 1.ToString()) return true;

            if (value.ToString() == 0.ToString()) return false;

            return (bool)value;
        }

        /// <summary>
        /// Entfernt Leere Filtereinträge
        /// </summary>
        public static cFilter CleanFilter(cFilter filter)
        {
            if (filter == null)
                return null;

            cFilter newFilter = new cFilter();
            cFilterComparison newComparison;

            // The result is a new filter; the comparisons of the input are kept or dropped one by
            // one in their original order.
            foreach (cFilterComparison comparison in filter.Comparisons)
            {
                newComparison = null;

                // A nested filter is cleaned recursively and kept, with its conjunction, only if
                // something survives in it; an all-empty group is dropped entirely.
                if (comparison.Filter != null)
                {
                    if (CleanFilter(comparison.Filter) != null)
                    {
                        if (CleanFilter(comparison.Filter).Comparisons.Count > 0)
                        {
                            newComparison = new cFilterComparison(comparison.Conjunction,
                                CleanFilter(comparison.Filter));
                        }
                    }
                }
                else if (comparison.ComparisonValue2 == null)
                {
                    if (comparison.ComparisonValue != null)
                    {
                        if (comparison.ComparisonValue.ToString() != string.Empty)
                        {
                            newComparison = comparison;
                        }
                    }
                    else if (comparison.Comparison == eFieldComparison.IsNull)
                    {
                        newComparison = comparison;
                    }
                    else if (comparison.Comparison == eFieldComparison.IsNotNull)
                    {
                        newComparison = comparison;
                    }
                }
                else
                {
                    // Two-value comparisons are kept without checking their values, copied into a
                    // new comparison with the conjunction carried over.
                    newComparison = new cFilterComparison(comparison.FieldName, comparison.Comparison,
                        comparison.ComparisonValue, comparison.ComparisonValue2);
                    newComparison.Conjunction = comparison.Conjunction;
                }

                if (newComparison != null)
                    newFilter.Comparisons.Add(newComparison);
            }

            return newFilter;
        }

        /// <summary>
        /// A null or empty reply only logs a warning and returns. A reply without the type element
        /// also returns quietly. Every other reply ends in a ServerException.
        /// </summary>
        public static void DoError(ref string returnValue, string method = null)
        {
            if (returnValue == null)
            {
                Log.Warn(typeof(ServerConnector), PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9930),
                    null, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10066));
                return;
            }

            if (returnValue.Length == 0)
            {
                Log.Warn(typeof(ServerConnector), PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10084),
                    null, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10066));
                return;
            }

            string message;
            JsonElement clientError;
            string callStack = string.Empty;
            string type;

            clientError = new JsonElement(returnValue);

            if (!clientError.Elements.Exists(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6752)))
                return;

            // The call stack is optional; when present it is appended to the message after a fixed
            // prefix.
            if (clientError.Elements.Exists(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10222)))
                callStack = PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10230) + clientError.Elements.Item(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10222)).Value.ToString();
            else
                callStack = string.Empty;

            message = clientError.Elements.Item(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10238)).Value.ToString() + callStack;

            type = clientError.Elements.Item(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6752)).Value.ToString();

            var serverErrorCode = ServerException.ServerErrorCode.NA;

            // One reply type is mapped to ServerRestarted so callers can tell it apart; every
            // other type leaves the code at NA.
            if (type == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10250))
            {
                Log.Warn(typeof(ServerConnector), PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10258),
                    null, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10066));
                serverErrorCode = ServerException.ServerErrorCode.ServerRestarted;
            }

            Log.Error(typeof(ServerConnector), PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10390) + type + PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(232) + message,
                null, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10066));

            throw new ServerException(message, serverErrorCode);
        }

        private string Truncate(string value, int length)
        {
            // A null value stays null; a length at or beyond the string's length returns it
            // unchanged.
            if (value == null) return null;
            if (length >= value.Length) return value;
            return value.Substring(0, length);
        }

        private CObjectFields GetObjectFieldsAndChildsInList(string databaseObjectName)
        {
            try
            {
                // A cache miss returns null; errors while reaching the cache are logged and also
                // give null.
                if (ServerDataCacheManager.GetCache(this).ObjectFields.TryGetValue(databaseObjectName, out var value))
                    return value;
                else
                    return null;
            }
            catch (Exception exc)
            {
                Log.Error(this, exc, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10546));
            }

            return null;
        }

        /// <summary>
        /// Gibt Featurecompatibility zurück
        /// </summary>
        private FeatureCompatibility CheckFeatureCompatibility(string featuresString, int[] lockedBits)
        {
            FeatureManager currentFeatures = GetCurrentFeatures();
            FeatureManager requestedFeatures = FeatureManager.FromStringOfBits(featuresString);
            // Locked bits are applied to the requested set before the comparison, so they count in
            // the result.
            requestedFeatures.LockFeatures(lockedBits);
            return FeatureManager.CheckCompatibility(currentFeatures, requestedFeatures);
        }

        /// <summary>
        /// Liefert die aktuellen Features zurück
        /// </summary>
        private FeatureManager GetCurrentFeatures()
        {
            // Thirty feature bits, of which bits 11 through 22 are set, twelve features in all;
            // every other bit stays false.
            return new FeatureManager(new BitArray(30)
            {
                [11] = true,
                [12] = true,
                [13] = true,
                [14] = true,
                [15] = true,
                [16] = true,
                [17] = true,
                [18] = true,
                [19] = true,
                [20] = true,
                [21] = true,
                [22] = true
            });
        }

        private void StartUpdateTimer()
        {
            // The timer is created only once; later calls leave the running timer alone.
            if (Upd8jCjeUW == null)
            {
                // Fires every second and keeps repeating.
                Upd8jCjeUW = new Timer(1000) { AutoReset = true, Enabled = true };
                Upd8jCjeUW.Elapsed += OnUpdateTimerElapsed;
            }
        }

        private void OnUpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The offline flag is recomputed from network availability on each tick, so it can lag
            // by up to a second.
            IsOffline = !IsNetworkAvailable;
        }

        public string DeviceName
        {
            get
            {
                // The machine name is read once and cut to at most 15 characters; for example, a
                // 22-character name such as WORKSTATION-ACCOUNTS keeps only WORKSTATION-ACC.
                if(zBa8I7PxOk == null)
                {
                    zBa8I7PxOk = Environment.MachineName;
                    zBa8I7PxOk = zBa8I7PxOk.Length <= 15 ? zBa8I7PxOk : zBa8I7PxOk.Substring(0, 15);
                }

                return zBa8I7PxOk;
            }
            set
            {
                zBa8I7PxOk = value;
                // Assigned names are cut to the same 15-character limit as the default.
                zBa8I7PxOk = zBa8I7PxOk.Length <= 15 ? zBa8I7PxOk : zBa8I7PxOk.Substring(0, 15);
            }
        }
    }
}
