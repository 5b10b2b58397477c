using System.Linq;
using System.Text;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector : Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnector, System.IDisposable
    {
        /// <summary>
        /// Sends a plugin event and completes when any reply arrives. The reply body is not read,
        /// so the task carries only completion, not a result.
        /// </summary>
        public System.Threading.Tasks.Task DoPluginEvent(object sender, object tag, string name)
        {
            System.Threading.Tasks.TaskCompletionSource<bool> tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
            // The handler is added to the shared received event and never removed. Every later
            // reply also reaches it, so a second SetResult on this completed source would throw.
            received += delegate(object? s, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("DoPluginEvent received!");
                System.Diagnostics.Debug.WriteLine("DoPluginEvent finished");
                tcs.SetResult(true);
            }
            ;
            // Request header: two big-endian 32-bit integers, the command number (2 here) and a
            // zero, then the user and connection GUID bytes, then the event name as an ASCII
            // length-prefixed field.
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((2 >> 24) & 255), 
                (sbyte)((2 >> 16) & 255), 
                (sbyte)((2 >> 8) & 255), 
                (sbyte)(2 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes(name))).ToArray<byte>();
            send(sender, tag, dorequest);
            return tcs.Task;
        }
        /// <summary>
        /// The overloads without attributes pass null, so the request ends with the marker byte 1
        /// and carries no dictionary.
        /// </summary>
        public System.Threading.Tasks.Task<string> EditUpdateRecord(string objectName, string recordGuid, Velrinex.Database.cFields fields)
        {
            return EditUpdateRecord(objectName, recordGuid, fields, attributes: null!);
        }
        public System.Threading.Tasks.Task<string> EditUpdateRecord(string objectName, string recordGuid, Velrinex.Database.cFields fields, System.Collections.Generic.Dictionary<string, object> attributes)
        {
            return EditUpdateRecord(objectName, recordGuid, fields, attributes, false);
        }
        public System.Threading.Tasks.Task<string> EditUpdateRecord(string objectName, string recordGuid, Velrinex.Database.cFields fields, bool fromSynchronization)
        {
            return EditUpdateRecord(objectName, recordGuid, fields, null!, fromSynchronization);
        }
        /// <summary>
        /// Saves a record's fields and resolves with the GUID string read from the reply. After the
        /// fields comes a 4-byte flag, 1 when the call comes from synchronization and 0 otherwise.
        /// The attributes follow behind a one-byte marker: 0 followed by the serialized dictionary,
        /// or a lone 1 when attributes is null.
        /// </summary>
        public System.Threading.Tasks.Task<string> EditUpdateRecord(string objectName, string recordGuid, Velrinex.Database.cFields fields, System.Collections.Generic.Dictionary<string, object> attributes, bool fromSynchronization)
        {
            System.Threading.Tasks.TaskCompletionSource<string> tcs = new System.Threading.Tasks.TaskCompletionSource<string>();
            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("EditUpdateRecord received!");
                byte[] reply = e.reply;
                string? result = ServerBase.ToGuidString(ServerBase.getData(ref reply));
                System.Diagnostics.Debug.WriteLine("EditUpdateRecord finished");
                tcs.SetResult(result);
            }
            ;
            // Command 137. Within 0..255 its low byte is unchecked, because 137 does not fit in
            // sbyte; the cast wraps it to -119, which ServerBase.ToList turns back into the byte
            // value 137.
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((137 >> 24) & 255), 
                (sbyte)((137 >> 16) & 255), 
                (sbyte)((137 >> 8) & 255), 
                unchecked((sbyte)(137 & 255)), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes(objectName))).Concat(ServerBase.addLenType1(ServerBase.ToGuidBytes(recordGuid))).Concat(ServerBase.ValueToBytes(fields)).Concat(ServerBase.ToList(fromSynchronization ? new sbyte[]
            {
                (sbyte)((1 >> 24) & 255), 
                (sbyte)((1 >> 16) & 255), 
                (sbyte)((1 >> 8) & 255), 
                (sbyte)(1 & 255), 
            } : new sbyte[]
            {
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            })).Concat(attributes is not null ? new byte[]
            {
                0
            }.Concat(ServerBase.ValueToBytes(attributes)) : new byte[]
            {
                1
            }).ToArray<byte>();
            // Sender and tag are null here, unlike DoPluginEvent, which passes its caller's values
            // through to send.
            send(null!, null!, dorequest);
            return tcs.Task;
        }
        public object VelrinexIQApp
        {
            get
            {
                return iwSAQfbTv9;
            }

            set
            {
                iwSAQfbTv9 = value;
            }
        }

        public System.Threading.Tasks.Task<bool> ExistsFieldInDatabaseObject(string databaseObjectName, string fieldName)
        {
            System.Threading.Tasks.TaskCompletionSource<bool> tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("ExistsFieldInDatabaseObject received!");
                byte[] reply = e.reply;
                // Only the first byte of the reply data is read as the boolean.
                bool result = ServerBase.ToBool(ServerBase.getData(ref reply)[0]);
                System.Diagnostics.Debug.WriteLine("ExistsFieldInDatabaseObject finished");
                tcs.SetResult(result);
            }
            ;
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((85 >> 24) & 255), 
                (sbyte)((85 >> 16) & 255), 
                (sbyte)((85 >> 8) & 255), 
                (sbyte)(85 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes(databaseObjectName))).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes(fieldName))).ToArray<byte>();
            send(null!, null!, dorequest);
            return tcs.Task;
        }
        /// <summary>
        /// Requests the attachment rows for one parent object. The parent filter is only sent when
        /// the ACL feature is off; see AddWhere.
        /// </summary>
        public System.Threading.Tasks.Task<Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnectorDataTable> GetAttachments(string objectGuid, string parentObjectName)
        {
            System.Threading.Tasks.TaskCompletionSource<Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnectorDataTable> tcs = new System.Threading.Tasks.TaskCompletionSource<Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnectorDataTable>();
            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("GetAttachments received!");
                byte[] reply = e.reply;
                Velrinex.Client.Common.DataLayer.ServerClasses.IServerConnectorDataTable? result = GetServerConnectorDataTableFromReply(ServerBase.getData(ref reply), false);
                System.Diagnostics.Debug.WriteLine("GetAttachments finished");
                tcs.SetResult(result);
            }
            ;
            // The first text field is the fixed string "_____". The second is a WHERE clause.
            // Single quotes in both values are doubled, so "O'Neil" is sent as 'O''Neil'. A null
            // value concatenates as empty, which gives LIKE ''.
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((280 >> 24) & 255), 
                (sbyte)((280 >> 16) & 255), 
                (sbyte)((280 >> 8) & 255), 
                (sbyte)(280 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes("_____"))).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes(AddWhere("(parent_object_name LIKE '" + parentObjectName?.Replace("'", "''") + "' AND parent_object_guid LIKE '" + objectGuid?.Replace("'", "''") + "')")))).ToArray<byte>();
            send(null!, null!, dorequest);
            return tcs.Task;
        }
        /// <summary>
        /// Always starts with " WHERE 1 = 1", so the result is valid SQL even when nothing is
        /// appended. The caller's condition is added only when the ACL feature is not supported.
        /// With ACL on, the text stays " WHERE 1 = 1" and no filter is sent.
        /// </summary>
        private string AddWhere(string where)
        {
            string w = " WHERE 1 = 1";
            if ((IsFeatureSupported(Velrinex.Types.Features.ACL) == false))
            {
                w = w + " AND " + where;
            }

            return w;
        }
        /// <summary>
        /// Completes on the first reply without reading it; the preload has no result for the
        /// caller.
        /// </summary>
        public System.Threading.Tasks.Task PreloadLinkedChildObjectFields(string databaseObjectName, System.Collections.Generic.List<string> fieldNames)
        {
            System.Threading.Tasks.TaskCompletionSource<bool> tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("PreloadLinkedChildObjectFields received!");
                System.Diagnostics.Debug.WriteLine("PreloadLinkedChildObjectFields finished");
                tcs.SetResult(true);
            }
            ;
            // Layout: command 61, the object name, a 4-byte big-endian count, then each field name
            // length-prefixed. A null list sends count 0 with no names, the same bytes as an empty
            // list.
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((61 >> 24) & 255), 
                (sbyte)((61 >> 16) & 255), 
                (sbyte)((61 >> 8) & 255), 
                (sbyte)(61 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes(databaseObjectName))).Concat((fieldNames is null) ? ServerBase.ToList(new sbyte[]
            {
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }) : ServerBase.ToList(new sbyte[]
            {
                (sbyte)((fieldNames.Count >> 24) & 255), 
                (sbyte)((fieldNames.Count >> 16) & 255), 
                (sbyte)((fieldNames.Count >> 8) & 255), 
                (sbyte)(fieldNames.Count & 255), 
            }).Concat(fieldNames.SelectMany<string, byte>(fieldName => ServerBase.addLenType1(Encoding.ASCII.GetBytes(fieldName))))!).ToArray<byte>();
            send(null!, null!, dorequest);
            return tcs.Task;
        }
        public System.Threading.Tasks.Task<Velrinex.Database.cActions> GetActions()
        {
            System.Threading.Tasks.TaskCompletionSource<Velrinex.Database.cActions> tcs = new System.Threading.Tasks.TaskCompletionSource<Velrinex.Database.cActions>();
            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("GetActions received!");
                byte[] reply = e.reply;
                // A reply that is not a cActions yields null despite the non-nullable task type;
                // callers should expect null.
                Velrinex.Database.cActions? result = (ServerBase.getData(ref reply) as Velrinex.Database.cActions);
                System.Diagnostics.Debug.WriteLine("GetActions finished");
                tcs.SetResult(result!);
            }
            ;
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((42 >> 24) & 255), 
                (sbyte)((42 >> 16) & 255), 
                (sbyte)((42 >> 8) & 255), 
                (sbyte)(42 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).ToArray<byte>();
            send(null!, null!, dorequest);
            return tcs.Task;
        }

        public bool IsFeatureSupported(Velrinex.Types.Features feature)
        {
            return mytAy4CfOg.IsSupported(feature);
        }

        public Velrinex.Client.Common.DataLayer.ServerClasses.IActiveClientInfo GetActiveClientData()
        {
            return Cache.ServerDataCacheManager.GetCache(this).ActiveClientInfo;
        }

        public System.Threading.Tasks.Task<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveClientInfo> GetActiveClientData(bool refresh)
        {
            System.Threading.Tasks.TaskCompletionSource<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveClientInfo> tcs = new System.Threading.Tasks.TaskCompletionSource<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveClientInfo>();
            Cache.ServerDataCache cache = Cache.ServerDataCacheManager.GetCache(this);
            // Without refresh the cached value is returned at once, possibly null, and no request
            // is sent.
            if ((refresh == false))
            {
                tcs.SetResult(cache.ActiveClientInfo);
                System.Diagnostics.Debug.WriteLine("GetActiveClientData finished");
                return tcs.Task;
            }

            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("GetActiveClientData received!");
                byte[] reply = e.reply;
                Velrinex.Client.Common.DataLayer.ServerClasses.IActiveClientInfo? result = (ServerBase.getData(ref reply) as Velrinex.Client.Common.DataLayer.ServerClasses.IActiveClientInfo);
                // The reply replaces the cached client info even when the cast gives null, so a
                // bad reply clears the cache.
                cache.ActiveClientInfo = result;
                System.Diagnostics.Debug.WriteLine("GetActiveClientData finished");
                tcs.SetResult(result!);
            }
            ;
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((56 >> 24) & 255), 
                (sbyte)((56 >> 16) & 255), 
                (sbyte)((56 >> 8) & 255), 
                (sbyte)(56 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).ToArray<byte>();
            send(null!, null!, dorequest);
            return tcs.Task;
        }

        public System.Threading.Tasks.Task<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveSetting> GetActiveSettingName(string objectName, string typeName)
        {
            System.Threading.Tasks.TaskCompletionSource<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveSetting> tcs = new System.Threading.Tasks.TaskCompletionSource<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveSetting>();
            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("GetActiveSettingName received!");
                byte[] reply = e.reply;
                Velrinex.Client.Common.DataLayer.ServerClasses.IActiveSetting? result = (ServerBase.getData(ref reply) as Velrinex.Client.Common.DataLayer.ServerClasses.IActiveSetting);
                System.Diagnostics.Debug.WriteLine("GetActiveSettingName finished");
                tcs.SetResult(result!);
            }
            ;
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((69 >> 24) & 255), 
                (sbyte)((69 >> 16) & 255), 
                (sbyte)((69 >> 8) & 255), 
                (sbyte)(69 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes(objectName))).Concat(ServerBase.addLenType1(Encoding.ASCII.GetBytes(typeName))).ToArray<byte>();
            send(null!, null!, dorequest);
            return tcs.Task;
        }

        public Velrinex.Client.Common.DataLayer.ServerClasses.IActiveUserInfo GetActiveUserData()
        {
            return Cache.ServerDataCacheManager.GetCache(this).ActiveUserInfo;
        }

        public System.Threading.Tasks.Task<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveUserInfo> GetActiveUserData(bool refresh)
        {
            System.Threading.Tasks.TaskCompletionSource<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveUserInfo> tcs = new System.Threading.Tasks.TaskCompletionSource<Velrinex.Client.Common.DataLayer.ServerClasses.IActiveUserInfo>();
            Cache.ServerDataCache cache = Cache.ServerDataCacheManager.GetCache(this);
            if ((refresh == false))
            {
                tcs.SetResult(cache.ActiveUserInfo);
                System.Diagnostics.Debug.WriteLine("GetActiveUserData finished");
                return tcs.Task;
            }

            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("GetActiveUserData received!");
                byte[] reply = e.reply;
                Velrinex.Client.Common.DataLayer.ServerClasses.IActiveUserInfo? result = (ServerBase.getData(ref reply) as Velrinex.Client.Common.DataLayer.ServerClasses.IActiveUserInfo);
                // As with client data, a reply of the wrong type stores null in the cache.
                cache.ActiveUserInfo = result;
                System.Diagnostics.Debug.WriteLine("GetActiveUserData finished");
                tcs.SetResult(result!);
            }
            ;
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((59 >> 24) & 255), 
                (sbyte)((59 >> 16) & 255), 
                (sbyte)((59 >> 8) & 255), 
                (sbyte)(59 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).ToArray<byte>();
            send(null!, null!, dorequest);
            return tcs.Task;
        }

        public string? GetChildDatabaseObjectNameFromObjectName(string objectName, string? baseObjectName)
        {
            Velrinex.Client.Common.ServerConnector.Entities.CObjectFields objectFields = this.GetObjectFieldsAndChildsInList(objectName);
            if ((objectFields.ChildDatabaseObjects is not null))
            {
                // Returns the first child object whose BaseObjectName equals baseObjectName,
                // compared with ==. A null baseObjectName matches children with no base. Returns
                // null when nothing matches or the object has no child list.
                return objectFields.ChildDatabaseObjects.Select(dbo => new { Name = dbo.Key, Base = dbo.Value.BaseObjectName }).Where(nb => nb.Base == baseObjectName).Select(nb => nb.Name).FirstOrDefault<string>();
            }

            return null;
        }

        public System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetClientAuthorizations(System.Collections.Generic.List<string> authorizationGuids, System.Collections.Generic.List<string> authorizationNames)
        {
            System.Threading.Tasks.TaskCompletionSource<System.Collections.Generic.List<string>> tcs = new System.Threading.Tasks.TaskCompletionSource<System.Collections.Generic.List<string>>();
            received += delegate(object? sender, SendReceivedEventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("GetClientAuthorizations received!");
                byte[] reply = e.reply;
                System.Collections.Generic.List<string>? result = (ServerBase.getData(ref reply) as System.Collections.Generic.List<string>);
                System.Diagnostics.Debug.WriteLine("GetClientAuthorizations finished");
                tcs.SetResult(result!);
            }
            ;
            // Both lists are serialized with ValueToBytes in this order, GUIDs first and then
            // names; the server reads them by position.
            byte[] dorequest = ServerBase.ToList(new sbyte[]
            {
                (sbyte)((83 >> 24) & 255), 
                (sbyte)((83 >> 16) & 255), 
                (sbyte)((83 >> 8) & 255), 
                (sbyte)(83 & 255), 
                (sbyte)((0 >> 24) & 255), 
                (sbyte)((0 >> 16) & 255), 
                (sbyte)((0 >> 8) & 255), 
                (sbyte)(0 & 255), 
            }).Concat(userGuid).Concat(guid).Concat(ServerBase.ValueToBytes(authorizationGuids)).Concat(ServerBase.ValueToBytes(authorizationNames)).ToArray<byte>();
            send(null!, null!, dorequest);
            return tcs.Task;
        }

        public bool GetDatabaseObjectAllowAddNew(string databaseObjectName)
        {
            // Reads the cached tables rather than bxPAeT8shB(). An unknown name gives false
            // through FirstOrDefault.
            return Velrinex.Client.Common.ServerConnector.Cache.ServerDataCacheManager.GetCache(this).Tables.Select(table => table.Rows).Where(rows => rows.GetValue("name").ConvertValue<string>() == databaseObjectName).Select(rows => rows.GetValue("allow_add_new").ConvertValue<bool>()).FirstOrDefault<bool>();
        }

        public bool GetDatabaseObjectAllowDelete(string databaseObjectName)
        {
            // An unknown name gives false, the default of bool.
            return this.bxPAeT8shB().Where(row => (row["name"] as string) == databaseObjectName).Select(row => Velrinex.Types.VelrinexConvert.ToBoolean((object)row["allow_delete"])).FirstOrDefault<bool>();
        }

        public bool GetDatabaseObjectAllowEdit(string databaseObjectName)
        {
            return this.bxPAeT8shB().Where(row => (row["name"] as string) == databaseObjectName).Select(row => Velrinex.Types.VelrinexConvert.ToBoolean((object)row["allow_edit"])).FirstOrDefault<bool>();
        }

        /// <summary>
        /// Offline there is no metadata to consult, so visibility follows admin status alone.
        /// </summary>
        public bool GetDatabaseObjectAllowShow(string databaseObjectName)
        {
            if ((IsOffline == true))
            {
                return IsAdmin;
            }

            // The cast to bool? lets a missing row give null, which then falls back to IsAdmin
            // instead of false. A found row with false still wins over IsAdmin.
            return this.bxPAeT8shB().Where(row => (row["name"] as string) == databaseObjectName).Select(row => (bool?)Velrinex.Types.VelrinexConvert.ToBoolean((object)row["allow_show"])).FirstOrDefault<bool?>() ?? IsAdmin;
        }

        public bool GetDatabaseObjectAllowShowGUID(string guid)
        {
            // An empty GUID always counts as visible.
            if ((guid == string.Empty))
            {
                return true;
            }

            // Matches on guid_for_edit rather than name. With no matching row the result falls
            // back to IsAdmin.
            return this.bxPAeT8shB().Where(row => (row["guid_for_edit"] as string) == guid).Select(row => (bool?)Velrinex.Types.VelrinexConvert.ToBoolean((object)row["allow_show"])).FirstOrDefault<bool?>() ?? IsAdmin;
        }

        public string GetDatabaseObjectBaseName(string databaseObjectName)
        {
            // With no matching row the result is string.Empty rather than null. A row whose column
            // is DBNull gives that value's ToString text.
            return this.bxPAeT8shB().Where(row => (row["name"] as string) == databaseObjectName).Select(row => row["y3R_3RTable2_TO"].ToString())!.FirstOrDefault<string>() ?? string.Empty;
        }

        public string GetDatabaseObjectCaptionPlural(string databaseObjectName)
        {
            // Same lookup as the base name; a missing object gives an empty caption.
            return this.bxPAeT8shB().Where(row => (row["name"] as string) == databaseObjectName).Select(row => row["caption_plural"].ToString())!.FirstOrDefault<string>() ?? string.Empty;
        }

        public string GetDatabaseObjectCaptionSingular(string databaseObjectName)
        {
            return this.bxPAeT8shB().Where(row => (row["name"] as string) == databaseObjectName).Select(row => row["caption_singular"].ToString())!.FirstOrDefault<string>() ?? string.Empty;
        }
    }
}
