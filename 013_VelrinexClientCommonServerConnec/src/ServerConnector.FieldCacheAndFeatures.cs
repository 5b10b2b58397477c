/*
 * Gathers several ServerConnector helpers: field-metadata loading requests, timeout properties,
 * and the event accessor with a lock-free add and remove. It also holds the filter cleaning and
 * the parsing of server error replies, which ends in a ServerException. Feature compatibility is
 * checked by comparing a fixed client bit set with a requested one. A one-second timer, started
 * once, keeps IsOffline in step with network availability. The device name is cut to at most 15
 * characters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using cFilterComparison = Velrinex.Database.cFilterComparison;
using cFilter = Velrinex.Database.cFilter;
using Velrinex.Types;
using System.Xml.Serialization;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Interfaces;
using Velrinex.Client.Common.Utils.Timer;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : IServerConnector, IDisposable
    {
        public IServiceClient ServiceClient
        {
            get => localServiceClient;
            set => localServiceClient = value;
        }

        /// <summary>
        /// Builds the method object, sends its call name and data through DoMethod with the current
        /// session GUID, and lets the same object turn the reply into client info before the server
        /// version is returned as a string.
        /// </summary>
        public async Task<string> GetServerVersion()
        {
            var method = new GetServerVersionMethod();
            var clientInfo = method.ProcessResult(await DoMethod(SessionGUID, method.GetMethodCallParams().Name, method.GetMethodCallParams().Data));
            return clientInfo.ServerVersion.ToString();
        }

        public string SessionGUID
        {
            get => _sessionGuid;
            private set => _sessionGuid = value;
        }

        public async Task SetDatabaseObjectFieldsAndChilds(string databaseObjectName)
        {
            // The name and an empty list are passed with whatever the field cache already holds
            // for that name, which is null when nothing is cached.
            await Utils(databaseObjectName, new List<string>(), GetObjectFieldsAndChildsInList(databaseObjectName));
            return;
        }

        public async Task SetDatabaseObjectFieldsAndChildsNotInList(IEnumerable<string> databaseObjects)
        {
            // The sequence is materialised once so that First and Skip do not enumerate it twice.
            // An empty sequence makes First throw, and this overload does not catch it.
            var list = databaseObjects as IList<string> ?? databaseObjects.ToList();
            await Utils(list.First(), list.Skip(1));
            return;
        }

        public async Task SetDatabaseObjectFieldsAndChilds(List<string> databaseObjectNames)
        {
            try
            {
                // The first name and the remaining names go to Utils separately. An empty list
                // makes First throw, and the catch below only logs it, so the caller sees a
                // completed task.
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
            get => _showMessageBoxOnError;
            set => _showMessageBoxOnError = value;
        }

        public bool ShowDebugInformations { get; set; }

        [UsedByPlugins]
        public event AfterDatabaseObjectChangedEventHandler AfterDatabaseObjectChanged
        {
            add
            {
                // Lock-free subscription. It reads the current delegate, combines it with the
                // handler and publishes the result only if the field still holds what was read. If
                // another thread changed the field in between, the loop retries with the newer
                // value, so no concurrent subscription is lost.
                AfterDatabaseObjectChangedEventHandler current = _afterDatabaseObjectChanged, previous;
                do
                {
                    previous = current;
                    var combined = (AfterDatabaseObjectChangedEventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _afterDatabaseObjectChanged, combined, previous);
                } while (current != previous);
            }
            remove
            {
                // Same compare-and-swap loop as the add accessor, but it removes the handler from
                // the delegate chain.
                AfterDatabaseObjectChangedEventHandler current = _afterDatabaseObjectChanged, previous;
                do
                {
                    previous = current;
                    var reduced = (AfterDatabaseObjectChangedEventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref _afterDatabaseObjectChanged, reduced, previous);
                } while (current != previous);
            }
        }

        public void Synchronize() { }

        /// <summary>
        /// The seven timeout properties map onto three durations: the long-running plugin timeout,
        /// the default timeout and the long timeout.
        /// </summary>
        public TimeSpan TimeoutProcess => DOLongRunningPluginTimeout;

        public TimeSpan TimeoutAction => DODefaultTimeout;

        public TimeSpan TimeoutDocumentUpload => DOLongTimeout;

        public TimeSpan TimeoutDocumentDownload => DOLongTimeout;

        public TimeSpan TimeoutDeleteRecord => DODefaultTimeout;

        public TimeSpan TimeoutReports => DOLongTimeout;

        public TimeSpan TimeoutWorkflowStates => DODefaultTimeout;

        /// <summary>
        /// Convert DbType to bool- value
        /// </summary>
        private bool VarToBool(object value)
        {
            // Null and the data layer's DBNull value both count as false.
            if (value == null || value.Equals(Velrinex.Client.Common.DataLayer.Factory.DBNull().Value)) return false;

            // Numeric flags are matched by their text, so 1 or "1" gives true and 0 or "0" gives
            // false. Any other value is cast directly, so it must already be a bool.
            if (value.ToString() == 1.ToString()) return true;

            if (value.ToString() == 0.ToString()) return false;

            return (bool)value;
        }

        /// <summary>
        /// Entfernt Leere Filtereinträge
        /// </summary>
        public static cFilter CleanFilter(cFilter filter)
        {
            // A null filter stays null. Otherwise a new filter is built and the input's comparison
            // list is not changed.
            if (filter == null)
                return null;

            cFilter newFilter = new cFilter();
            cFilterComparison newComparison;

            foreach (cFilterComparison comparison in filter.Comparisons)
            {
                newComparison = null;

                if (comparison.Filter != null)
                {
                    // A nested filter is cleaned recursively and kept, under its original
                    // conjunction, only if something survives. A group whose entries are all empty
                    // is dropped completely.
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
                    // A single-value comparison is kept only when its value's text is non-empty,
                    // so a value of "" is dropped.
                    if (comparison.ComparisonValue != null)
                    {
                        if (comparison.ComparisonValue.ToString() != string.Empty)
                        {
                            newComparison = comparison;
                        }
                    }
                    else if (comparison.Comparison == eFieldComparison.IsEmpty)
                    {
                        newComparison = comparison;
                    }
                    else if (comparison.Comparison == eFieldComparison.IsNotEmpty)
                    {
                        newComparison = comparison;
                    }
                }
                else
                {
                    // A comparison with a second value is always kept, copied into a new object.
                    // The conjunction is set separately because this constructor does not take it.
                    newComparison = new cFilterComparison(comparison.FieldName, comparison.Comparison,
                        comparison.ComparisonValue, comparison.ComparisonValue2);
                    newComparison.Conjunction = comparison.Conjunction;
                }

                if (newComparison != null)
                    newFilter.Comparisons.Add(newComparison);
            }

            return newFilter;
        }

        public static void DoError(ref string returnValue, string method = null)
        {
            // Null or empty replies only log a warning and return without throwing.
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

            // The reply is parsed as JSON. Without the type element it is not treated as an error
            // and the method returns quietly.
            clientError = new JsonElement(returnValue);

            if (!clientError.Elements.Exists(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6752)))
                return;

            // The call stack is added to the message only when the reply includes one, behind a
            // fixed separator string.
            if (clientError.Elements.Exists(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10222)))
                callStack = PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10230) + clientError.Elements.Item(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10222)).Value.ToString();
            else
                callStack = string.Empty;

            message = clientError.Elements.Item(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10238)).Value.ToString() + callStack;

            type = clientError.Elements.Item(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(6752)).Value.ToString();

            var serverErrorCode = ServerException.ServerErrorCode.NA;

            // One particular type value marks a server restart. It logs an extra warning and sets
            // the error code, so callers can tell this case apart from the NA default.
            if (type == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10250))
            {
                Log.Warn(typeof(ServerConnector), PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10258),
                    null, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10066));
                serverErrorCode = ServerException.ServerErrorCode.ServerRestarted;
            }

            Log.Error(typeof(ServerConnector), PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10390) + type + PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(232) + message,
                null, PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(10066));

            // Once the type element exists, the method always ends here by throwing. The error is
            // logged first, so it is recorded even if the caller swallows the exception.
            throw new ServerException(message, serverErrorCode);
        }

        private string Truncate(string value, int length)
        {
            if (value == null) return null;
            // Strings no longer than the limit come back unchanged. For example, "ABCDEF" with
            // length 3 gives "ABC", and with length 10 gives "ABCDEF".
            if (length >= value.Length) return value;
            return value.Substring(0, length);
        }

        private CObjectFields GetObjectFieldsAndChildsInList(string databaseObjectName)
        {
            try
            {
                // Reads the connector's cache entry for this object name. Both a missing entry and
                // a failed lookup give null, and only the failure is logged.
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
            // The requested features are parsed from a bit string, the given bit positions are
            // locked, and the result is compared with this client's fixed feature set.
            FeatureManager requestedFeatures = FeatureManager.FromStringOfBits(featuresString);
            requestedFeatures.LockFeatures(lockedBits);
            return FeatureManager.CheckCompatibility(currentFeatures, requestedFeatures);
        }

        /// <summary>
        /// Liefert die aktuellen Features zurück
        /// </summary>
        private FeatureManager GetCurrentFeatures()
        {
            // Thirty bits, with only positions 11 through 22 set, which is twelve features. Bits
            // 0–10 and 23–29 stay false.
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
            // The timer is created only once, so repeated calls do not add another handler or
            // another timer.
            if (checkLoginThread == null)
            {
                // Fires every 1000 ms and re-arms itself because AutoReset is true.
                checkLoginThread = new Timer(1000) { AutoReset = true, Enabled = true };
                checkLoginThread.Elapsed += OnUpdateTimerElapsed;
            }
        }

        private void OnUpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Each tick derives the offline flag afresh from network availability.
            IsOffline = !IsNetworkAvailable;
        }

        public string DeviceName
        {
            get
            {
                // The first read takes the machine name and caches it. Later reads return the
                // cached value.
                if(_deviceName == null)
                {
                    _deviceName = Environment.MachineName;
                    // Names are limited to 15 characters, so a 20-character machine name keeps
                    // only its first 15.
                    _deviceName = _deviceName.Length <= 15 ? _deviceName : _deviceName.Substring(0, 15);
                }

                return _deviceName;
            }
            set
            {
                _deviceName = value;
                // Assigned names are cut to 15 characters in the same way as the default.
                _deviceName = _deviceName.Length <= 15 ? _deviceName : _deviceName.Substring(0, 15);
            }
        }
    }
}
