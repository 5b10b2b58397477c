/*
 * Represents one server database object on the client, known by GUID and name, and fetches its
 * metadata from the current server connector only when first asked. Each result is then cached in
 * private fields. If only the name or only the GUID is set, the getter of the other asks the
 * connector to resolve it. Equality and hashing use the GUID alone. IsView depends on
 * GetFields(true), and IsDocument depends on the base-object chain walked by GetRootObjectGUID.
 */
#nullable enable

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;
using Newtonsoft.Json;
using System;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public class DatabaseObjectModel : ModelBase
    {
        #region Properties

        /// <summary>
        /// Read from the shared current connector on every access. Cached values therefore come
        /// from whichever connector was current when each value was first requested.
        /// </summary>
        public static IServerConnector Connector
        {
            get
            {
                return Client.Common.ServerConnector.ServerConnector.CurrentConnector;
            }
        }

        #region json-properties


        [JsonProperty("C")]
        public string? Caption { get => caption ?? (caption = Connector.GetDatabaseObjectCaptionPlural(Name)); set => caption = value; }
        [JsonProperty("G")]
        public string? GUID { get => guid ?? (name == null ? null : (guid = Connector.GetDatabaseObjectGUID(name))); set => guid = value; }
        [JsonProperty("N")]
        public string? Name { get => name ?? (name = Connector.GetDatabaseObjectNameFromGUID(guid)); set => name = value; }
        #endregion

        /// <summary>
        /// For a view object: the table it is assigned to (column "targettable" of the view assignments, read by
        /// DatabaseObjectsViewControl). Not serialized.
        /// </summary>
        public string? TargetTable { get; set; }

        /// <summary>
        /// For a view object: its definition (column "definition" of the view assignments). Not serialized.
        /// </summary>
        public string? Definition { get; set; }
        #endregion
        #region Methods
        public override bool Equals(object? obj)
        {
            // Two instances whose GUIDs are both null count as equal. Reading GUID may trigger a
            // connector lookup by name.
            return obj is DatabaseObjectModel && ((DatabaseObjectModel)obj).GUID == this.GUID;
        }

        public override string ToString()
        {
            return $"{this.GUID}/{this.Name}";
        }

        public override int GetHashCode()
        {
            // Matches Equals: a null GUID hashes to 0, like every other null-GUID instance.
            return this.GUID?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Whether the user may edit records of this object (the object's edit permission on the
        /// server).
        /// </summary>
        public Task<bool> CanBeEdited()
        {
            // Not cached, unlike the AllowEdit property, so each call asks the connector again.
            return Task.FromResult(Connector.GetDatabaseObjectAllowEdit(Name));
        }

        public async Task<bool> IsView()
        {
            // An object is treated as a view when its uncopied field list has no "ID" field. This
            // throws through GetFields when no GUID can be resolved.
            if (isView == null)
                isView = !(await GetFields(true)).Exists("ID");
            return isView.Value;
        }

        [JsonIgnore]
        public bool IsDocument
        {
            get
            {
                if (isDocument == null)
                {
                    // True when the object is the root object itself, or when its topmost base
                    // object is the root.
                    isDocument = GUID == Client.Common.Basics.ClientDefaults.OBJECT_ROOT ||
                                        Client.Common.Basics.ClientDefaults.OBJECT_ROOT == this.GetRootObjectGUID();
                }
                return isDocument.Value;
            }
        }


        /// <summary>
        /// Walks up the base objects (GetDatabaseObjectBaseName) from this object until one has no
        /// base object and returns that object's GUID.
        /// </summary>
        string? GetRootObjectGUID()
        {
            string? current = this.Name;
            if (string.IsNullOrEmpty(current))
                return null;
            var visited = new System.Collections.Generic.HashSet<string>();
            // The visited set ends the walk if base names form a cycle. For A→B→A, it adds A and
            // moves to B, adds B and moves to A, then fails to add A again and stops with current
            // = A.
            while (visited.Add(current))
            {
                string baseObject = Connector.GetDatabaseObjectBaseName(current);
                if (string.IsNullOrEmpty(baseObject))
                    break;
                current = baseObject;
            }
            // Here current is either the first object without a base or the point where a cycle
            // was detected.
            return Connector.GetDatabaseObjectGUID(current);
        }

        public async Task<bool> IsDocumentObject()
        {
            // Comes from the server's object info, not from the base-object chain that IsDocument
            // uses.
            if (isDocumentObject == null)
                isDocumentObject = (await GetObjectInfo()).IsDocumentObject;
            return isDocumentObject.Value;
        }

        [JsonIgnore]
        public bool AllowAddNew
        {
            get
            {
                if (allowAddNew == null)
                    allowAddNew = Connector.GetDatabaseObjectAllowAddNew(this.Name);
                return allowAddNew.Value;
            }
        }

        [JsonIgnore]
        public bool AllowDelete
        {
            get
            {
                if (allowDelete == null)
                    allowDelete = Connector.GetDatabaseObjectAllowDelete(this.Name);
                // If the field is still null after the lookup, the property reports true.
                return allowDelete ?? true;
            }
        }

        [JsonIgnore]
        public bool AllowEdit
        {
            get
            {
                if (allowEdit == null)
                    allowEdit = Connector.GetDatabaseObjectAllowEdit(this.Name);
                return allowEdit ?? true;
            }
        }

        [JsonIgnore]
        public bool AllowShow
        {
            get
            {
                if (allowShow == null)
                    allowShow = Connector.GetDatabaseObjectAllowShow(this.Name);
                return allowShow ?? true;
            }
        }

        [JsonIgnore]
        public bool AllowShowGUID
        {
            get
            {
                if (allowShowGUID == null)
                    allowShowGUID = Connector.GetDatabaseObjectAllowShowGUID(this.GUID);
                return allowShowGUID ?? true;
            }
        }
        [JsonIgnore]
        public string? BaseName
        {
            get
            {
                // These ?? caches keep no null result, so a lookup that returns null is repeated
                // on every access.
                return baseName ?? (baseName = Connector.GetDatabaseObjectBaseName(Name));
            }
        }
        [JsonIgnore]
        public string? CaptionPlural
        {
            get
            {
                return captionPlural ?? (captionPlural = Connector.GetDatabaseObjectCaptionPlural(Name));
            }
        }
        [JsonIgnore]
        public string? CaptionSingular
        {
            get
            {
                return captionSingular ?? (captionSingular = Connector.GetDatabaseObjectCaptionSingular(Name));
            }
        }
        [JsonIgnore]
        public string? ComboBoxType
        {
            get
            {
                return comboBoxType ?? (comboBoxType = Connector.GetDatabaseObjectComboBoxType(this.Name));
            }
        }
        [JsonIgnore]
        public string? FulltextSearchType
        {
            get
            {
                return fulltextSearchType ?? (fulltextSearchType = Connector.GetDatabaseObjectFulltextSearchType(Name));
            }
        }
        public async Task<IServerObject> GetObjectInfo()
        {
            // The cache is set only after the await, so callers who overlap before the first call
            // finishes each send their own request.
            return objectInfo ?? (objectInfo = await Connector.GetObjectInfo(this.Name));
        }

        public async Task<cFields> GetFields(bool withoutCopy = false)
        {
            // The exception is logged and thrown. Building its message reads Caption, which may
            // itself query the connector.
            if (string.IsNullOrEmpty(this.GUID))
                throw this.LogException(new InvalidOperationException(string.Format("Invalid object {0} ({1}).", Name, Caption)), nameof(GetFields));
            // The copied and uncopied field lists are cached separately, so each variant costs one
            // server request.
            if (withoutCopy)
                return fieldsWithoutCopy ?? (fieldsWithoutCopy = await Connector.GetObjectFieldsWithoutCopy(this.Name));
            return fields ?? (fields = await Connector.GetObjectFields(this.Name, false));
        }

        public async Task<string> GetFieldGUID(string field)
        {
            // Not cached; every call goes to the connector.
            return await Client.Common.ServerConnector.ServerConnector.CurrentConnector.GetDatabaseObjectFieldGUID(this.Name, field);
        }
        #endregion
        /// <summary>
        /// Backing caches for the lazy getters. Setting Caption, GUID or Name replaces only that
        /// field; every other cached value stays as it was.
        /// </summary>
        string? caption, guid, name;
        bool? isView, isDocument, isDocumentObject, allowAddNew, allowDelete, allowEdit, allowShow, allowShowGUID;
        string? baseName, captionPlural, captionSingular, comboBoxType, fulltextSearchType;

        IServerObject? objectInfo;
        cFields? fieldsWithoutCopy, fields;

        /// <summary>
        /// The columns a search of the object's lists looks in; null: the server's full-text
        /// search.
        /// </summary>
        public System.Collections.Generic.List<string>? SearchColumns { get; set; }

        /// <summary>
        /// An object whose records the user may show has a detail view for them.
        /// </summary>
        public Task<bool> HasDetailViewAsync()
        {
            // Unlike AllowShow, this is not cached, and it returns false when Name is null instead
            // of defaulting to true.
            return Task.FromResult(Name != null && Connector.GetDatabaseObjectAllowShow(Name));
        }
    }
}
