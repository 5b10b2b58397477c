using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.ServerConnector.Cache
{
    /// <summary>
    /// Manages several independent server caches. All caches
    /// are contained within this class, which is a singleton.
    /// If really necessary,  the client app can decide to have
    /// one cache per session, although that's not recommended.
    /// The hints about per-session settings is for server
    /// plugins that access the server cache.
    /// </summary>
    public abstract class ServerDataCacheManager
    {
        #region Private Variables
        /// <summary>
        /// Per-session caches and cache managers are kept in two dictionaries under the same
        /// session guid. AddSession and RemoveSession change both, and the lookups test cacheDict
        /// before reading cacheManagerDict.
        /// </summary>
        private static ConcurrentDictionary<string, ServerDataCache> cacheDict;
        private static ConcurrentDictionary<string, CacheManager> cacheManagerDict;
        /// <summary>
        /// The shared cache and manager are returned whenever per-session mode is off or the
        /// session guid is null.
        /// </summary>
        private static ServerDataCache serverCache;
        private static CacheManager cacheManager;
        private static bool isInitialized;
        private static bool useServerDataCachePerSession;

        #endregion
        #region Properties

        /// <summary>
        /// Global setting, shared between all sessions
        /// </summary>
        public static bool UseServerDataCachePerSession
        {
            get { return useServerDataCachePerSession; }
            private set { useServerDataCachePerSession = value; }
        }

        #endregion

        #region Constructors

        static ServerDataCacheManager()
        {
            cacheDict = new ConcurrentDictionary<string, ServerDataCache>();
            cacheManagerDict = new ConcurrentDictionary<string, CacheManager>();
            serverCache = new ServerDataCache();
            cacheManager = new CacheManager();
            isInitialized = false;
            // Per-session mode is the default until Setup passes false.
            useServerDataCachePerSession = true;
        }

        #endregion

        #region Static methods
        /// <summary>
        /// This method must be called before using the library.
        /// Must be called AFTER the ClientConfiguration class has been
        /// updated, if something there changes the definition of caches,
        /// otherwise it can be done before that.
        /// Once the caches have been used, further calls are ignored.
        /// </summary>
        public static void Setup(bool useServerDataCachePerSession)
        {
            // Only the first call counts. Any earlier GetCache, GetCacheManager, AddSession or
            // RemoveSession also sets isInitialized, so calling Setup after one of them leaves the
            // mode unchanged.
            if (isInitialized)
                return;

            isInitialized = true;
            ServerDataCacheManager.UseServerDataCachePerSession = useServerDataCachePerSession;
        }

        /// <summary>
        /// Call this method to start a new session. When you call the
        /// RemoveSession() method you end that session and remove everything
        /// related to that session from cache; Make sure that you clean all
        /// other objects that you have related to the session on the client.
        /// </summary>
        /// <param name="sessionGuid"></param>
        public static void AddSession(string sessionGuid)
        {
            if (string.IsNullOrEmpty(sessionGuid))
                throw new ArgumentException("Session guid can not be empty");

            // A duplicate guid is rejected even in shared mode, but in that mode no entry is ever
            // added, so this only fires in per-session mode.
            if (cacheDict.ContainsKey(sessionGuid))
            {
                throw new InvalidOperationException($"Session Guid: {sessionGuid}\r\nSession Guid already defined. This session is not stopped. Did you try to login with the same client twice? If so, logout using the first thread first before logging in with new thread.");
            }

            isInitialized = true;

            // In shared mode nothing is registered, and later lookups with this guid fall back to
            // the shared cache.
            if (!UseServerDataCachePerSession)
                return;

            Log.Debug(typeof(ServerDataCacheManager), "Added SessionGuid: " + sessionGuid);

            cacheDict.TryAdd(sessionGuid, new ServerDataCache());
            cacheManagerDict.TryAdd(sessionGuid, new CacheManager());
        }

        /// <summary>
        /// Call this when you end a session, all info about
        /// the session will be removed from cache.
        /// </summary>
        public static bool RemoveSession(string sessionGuid)
        {
            isInitialized = true;

            // In shared mode, ending any session wipes the shared cache and manager for every
            // caller. No guid check is made, so null or empty is accepted.
            if (!UseServerDataCachePerSession)
            {
                serverCache.Clear();
                cacheManager.Clear();
                return true;
            }

            if (string.IsNullOrEmpty(sessionGuid))
                throw new ArgumentException("Session guid can not be empty");

            if (cacheDict.ContainsKey(sessionGuid))
            {
                Log.Debug(typeof(ServerDataCacheManager), "Removed SessionGuid: " + sessionGuid);

                // Both removals are attempted and ok is true only if both succeeded. The removed
                // cache and manager are then cleared, so anyone still holding them sees them
                // emptied.
                bool ok = cacheDict.TryRemove(sessionGuid, out ServerDataCache cache);
                ok &= cacheManagerDict.TryRemove(sessionGuid, out CacheManager cacheManager);
                cache.Clear();
                cacheManager.Clear();
                return ok;
            }
            else
                throw new KeyNotFoundException("SessionGuid unknown: " + sessionGuid);
        }

        /// <summary>
        /// This method is used to get the ServerCache, either the shared one
        /// or the one for a specific session.
        /// </summary>
        /// <param name="sessionGuid"></param>
        public static ServerDataCache GetCache(string sessionGuid)
        {
            isInitialized = true;

            // A null guid always gets the shared cache, even in per-session mode. An empty or
            // unknown guid throws KeyNotFoundException.
            if (UseServerDataCachePerSession && sessionGuid != null)
            {
                if (cacheDict.ContainsKey(sessionGuid))
                    return cacheDict[sessionGuid];
                else
                    throw new KeyNotFoundException("SessionGuid unknown: " + sessionGuid);
            }
            else
                return serverCache;
        }

        /// <summary>
        /// This method is used to get the ServerCache, either the shared one
        /// or the one for a specific session.
        /// </summary>
        /// <param name="connector"></param>
        public static ServerDataCache GetCache(IServerConnector connector)
        {
            isInitialized = true;

            if (connector == null)
                throw new ArgumentException("Connector is not defined.");

            // The lookup rules for the connector's session guid are the same as in the string
            // overload.
            return GetCache(connector.SessionGUID);
        }

        /// <summary>
        /// This method is used to get the CacheManager, either the shared one
        /// or the one for a specific session.
        /// </summary>
        /// <param name="sessionGuid"></param>
        public static CacheManager GetCacheManager(string sessionGuid)
        {
            isInitialized = true;

            if (UseServerDataCachePerSession && sessionGuid != null)
            {
                // Presence is checked in cacheDict but the value is read from cacheManagerDict,
                // relying on AddSession and RemoveSession keeping both dictionaries in step.
                if (cacheDict.ContainsKey(sessionGuid))
                    return cacheManagerDict[sessionGuid];
                else
                    throw new KeyNotFoundException("SessionGuid unknown: " + sessionGuid);
            }
            else
                return cacheManager;
        }
         /// <summary>
        /// This method is used to get the CacheManager, either the shared one
        /// or the one for a specific session.
        /// </summary>
        /// <param name="connector"></param>
        public static CacheManager GetCacheManager(IServerConnector connector)
        {
            isInitialized = true;

            if (connector == null)
                throw new ArgumentException("Connector is not defined.");

            return GetCacheManager(connector.SessionGUID);
        }

        #endregion
    }

}
