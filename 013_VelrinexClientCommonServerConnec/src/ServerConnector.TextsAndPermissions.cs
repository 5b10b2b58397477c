/*
 * Answers identity, permission and naming questions from the per-connector cache that
 * ServerDataCacheManager.GetCache(this) returns, so every lookup here reads data already loaded
 * for this connector rather than querying the server. One method derives a parent database object
 * name from an object name, using fixed suffix lists, the cached object's CreateTime and an
 * underscore-based prefix. Others read permissions, localized texts, user images and the admin
 * flag from that cache. The remaining members classify field names against fixed lists and check
 * superuser rights across Databases, which is skipped when offline.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector {
    public partial class ServerConnector : IServerConnector, IDisposable {

        /// <summary>
        /// Tries the rules in order and returns at the first that matches; only the last rule, the
        /// underscore prefix, builds the result from objectName instead of baseObjectName.
        /// </summary>
        public async Task<string> GetParentDatabaseObjectFromObjectName(
          string objectName,
          string baseObjectName) {
            ServerDataCache cache = ServerDataCacheManager.GetCache(this);
            // This one suffix yields baseObjectName with a fixed string appended, not
            // baseObjectName alone.
            if (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3509)))
                return baseObjectName + PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3552);
            if (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3568)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3606)) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3644)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3682)) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3718)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3754)))))
                return baseObjectName;
            // The cache lookup runs only for names the two suffix checks above let through; any
            // cached object with a CreateTime set resolves to baseObjectName.
            if (((Entities.CServerObject)cache.ServerObjects.Item(objectName)).CreateTime != null)
                return baseObjectName;
            if (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3865)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3902)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3941)) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(3978)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4015))) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4054)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4093)) || (objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4130)) || objectName.EndsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(4167)))))
                return baseObjectName;
            int underscores = 0;
            int consumed = 0;
            // Walks the name up to and including the third underscore; consumed counts the characters
            // read, so Substring(0, consumed - 1) drops that underscore. For "a_b_c_d" the loop
            // stops at index 5 with consumed = 6, giving "a_b_c". With fewer than three underscores
            // consumed ends at the full length and the last character is cut off instead.
            foreach (char ch in objectName) {
                ++consumed;
                if ((int) ch == 95) {
                    ++underscores;
                    if (underscores == 3)
                        break;
                }
            }
            // For fewer than three underscores, "a_b" gives consumed = 3 and returns "a_", as the
            // loop comment explains.
            return objectName.Substring(0, consumed - 1);
        }

        public Enum GetPermissions(string databaseObject) {
            return ServerDataCacheManager.GetCache(this).Permissions[databaseObject];
        }

        public string GetText(string languageGuid, string name, out bool found) {
            return ServerDataCacheManager.GetCache(this).GlobalTexts.GetText(languageGuid, name, out found);
        }

        /// <summary>
        /// Drops the found flag, so callers cannot tell a missing text from a found one.
        /// </summary>
        public string GetText(string languageGuid, string name) {
            bool found;
            return this.GetText(languageGuid, name, out found);
        }

        public IBitmapImage GetUserImage(string userGuid) {
            // Takes the first user whose GUID equals userGuid by ordinal string comparison; no
            // match yields null rather than an image.
            User user = ServerDataCacheManager.GetCache(this).Users.Find(item => item.GUID == userGuid);
            if (user == null)
                return null;
            return user.Image;
        }

        public bool IsAdmin {
            get {
                return ServerDataCacheManager.GetCache(this).IsAdmin;
            }
        }

        /// <summary>
        /// Wraps the cached flag in an already completed task, so awaiting it never reaches the
        /// server.
        /// </summary>
        public System.Threading.Tasks.Task<bool> IsAdminAsync {
            get {
                return Task.FromResult<bool>(ServerDataCacheManager.GetCache(this).IsAdmin);
            }
        }

        /// <summary>
        /// The setter is private, so only this class assigns the expiration value.
        /// </summary>
        public int? PasswordExpirationInDays {
            get {
                return _passwordExpirationInDays;
            }
            private set {
                _passwordExpirationInDays = value;
            }
        }

        public bool IsLoggedIn {
            get {
                return _isLoggedIn;
            }
            private set {
                _isLoggedIn = value;
            }
        }

        /// <summary>
        /// Matches four exact names with case-sensitive comparison; any other name, including null,
        /// returns false.
        /// </summary>
        public bool IsFieldDefaultSettingsField(string fieldName) {
            if (fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9526))
                return true;
            return fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9560) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9596) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9646);
        }

        /// <summary>
        /// Null or empty names return false before any comparison, which keeps StartsWith from
        /// being called on null.
        /// </summary>
        public bool IsDefaultField(string fieldName) {
            if (string.IsNullOrEmpty(fieldName))
                return false;
            if (fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9292) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9316) || (fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9340) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9364)) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9388))
                return true;
            if (fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9418) || fieldName == PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9468))
                return true;
            return fieldName.StartsWith(PWAh8tWVbEsjk04leO.pnbTRnsfmXwoJ8nmPa.OhHKqZTm7V(9388));
        }

        /// <summary>
        /// Offline mode returns false before Databases is read; otherwise one row passing
        /// IsSuperuserRow is enough, and an empty Databases gives false.
        /// </summary>
        public bool IsSuperuser() {
            if (this.IsOffline)
                return false;
            return System.Linq.Enumerable.Any<IDataRow>(this.Databases, IsSuperuserRow);
        }
    }
}
