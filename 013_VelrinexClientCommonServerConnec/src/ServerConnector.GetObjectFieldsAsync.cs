/*
 * Fetches field metadata for a list of database objects from the server and stores it in this
 * connector's server data cache. A get-object-fields request is built for the active JSON version
 * and sent through DoMethod with the session GUID. Each object in the response's data array
 * becomes a field collection, optional child database objects and optional actions, wrapped in a
 * CObjectFields entry. That entry is written into the cache's ObjectFields under the object name,
 * and a matching CServerObject is appended to ServerObjects. Empty input or an empty response
 * returns early, and an error response goes to DoError; in these cases nothing is cached.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.ServerConnector.Entities;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Database.ExtensionMethods;
using Velrinex.Types;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using IJsonElement = Velrinex.Client.Common.DataLayer.Json.IJsonElement;

namespace Velrinex.Client.Common.ServerConnector
{
    using Velrinex.Client.Common.PluginAttribute;

    public partial class ServerConnector : IServerConnector, IDisposable
    {
        #region GetObjectFields...

        #region Private methods

        /// <summary>
        /// Sends every name in one request and fills the cache as a side effect instead of
        /// returning data, so callers read ObjectFields after awaiting this.
        /// </summary>
        private async Task GetObjectFieldsAsync(List<string> databaseObjectNames)
        {
            // An empty list returns before any server round trip is made.
            if (!databaseObjectNames.Any())
                return;

            JsonMethod method = new Velrinex.Client.Common.Json.Json().GetMethodGetObjectFields(this.ActiveJSONVersion, databaseObjectNames);
            string result = await DoMethod(SessionGUID, method.Name, method.Data);

            // An empty response string returns without touching the cache.
            if (result.Length == 0)
                return;

            JsonElement json = new JsonElement(result);

            // If the response carries an error element, the raw result and the method description
            // go to DoError, and no object from this response is cached.
            if (json.Elements.Exists(Constants.JSON_PARAM_ERROR))
            {
                ServerConnector.DoError(ref result, method.ToString());
                return;
            }

            // The enumerators are driven by hand inside try/finally so each one is disposed even
            // when a lookup or cast below throws partway through the array.
            IEnumerator<IJsonElement> objectEnumerator = ((IEnumerable<IJsonElement>)json.Elements.Item(Constants.JSON_PARAM_DATA).Elements).GetEnumerator();

            try
            {
                while (objectEnumerator.MoveNext())
                {
                    IJsonElement objectElement = (IJsonElement)objectEnumerator.Current;

                    // The element's own value text is parsed back into it before its named
                    // children are looked up through Elements.
                    objectElement.ReadToken(objectElement.Value.ToString());

                    // The object name becomes the cache key further down.
                    string objectName = objectElement.Elements.Item(Constants.JSON_PARAM_OBJECTNAME).ValueString;

                    // A fresh collection is made per object, so an object with no fields key still
                    // gets an empty collection rather than null.
                    cFields objectFields = new cFields();

                    /* FIELDS ***************************************** BEGIN */
                    if (objectElement.Elements.Exists(Constants.JSON_PARAM_FIELDS))
                    {
                        IEnumerator<IJsonElement> fieldEnumerator = ((IEnumerable<IJsonElement>)objectElement.Elements.Item(Constants.JSON_PARAM_FIELDS).Elements).GetEnumerator();

                        try
                        {
                            while (fieldEnumerator.MoveNext())
                            {
                                IJsonElement fieldElement = (IJsonElement)fieldEnumerator.Current;

                                fieldElement.ReadToken(fieldElement.Value.ToString());

                                cField field;

                                // Control type and field type come in as strings and are mapped to
                                // typed values by TypeConverter; name and caption are taken as
                                // strings.
                                var controlType = new TypeConverter().GetControlType(fieldElement.Elements.Item(Constants.JSON_PARAM_CONTROLTYPE).Value.ToString());
                                var fieldType = new TypeConverter().GetFieldType(fieldElement.Elements.Item(Constants.JSON_PARAM_TYPE).Value.ToString());
                                var name = fieldElement.Elements.Item(Constants.JSON_PARAM_NAME).Value.ToString();
                                var caption = fieldElement.Elements.Item(Constants.JSON_PARAM_CAPTION).Value.ToString();

                                // The length value must be unboxed as long before narrowing to
                                // short, because a boxed long cannot be cast straight to short. In
                                // an unchecked context a value outside the short range wraps, for
                                // example 40000 becomes -25536. The read-only, required and
                                // unique-key values use direct bool casts, so they must arrive as
                                // real booleans. The indexed value goes through
                                // VelrinexConvert.ToBoolean instead.
                                field = new cField(
                                                   name: name,
                                                   type: fieldType,
                                                   length: (short)(long)fieldElement.Elements.Item(Constants.JSON_PARAM_LENGTH).Value,
                                                   controlType: controlType,
                                                   Protected: (bool)fieldElement.Elements.Item(Constants.JSON_PARAM_READONLY).Value,
                                                   required: (bool)fieldElement.Elements.Item(Constants.JSON_PARAM_REQUIRED).Value,
                                                   events: (bool)fieldElement.Elements.Item(Constants.JSON_PARAM_UNIQUEKEY).Value)
                                {
                                    LinkDatabaseObject =
                                        fieldElement.Elements.Item(Constants.JSON_PARAM_LINKDATABASEOBJECT).Value.ToString(),
                                    IsIndexed =
                                        VelrinexConvert.ToBoolean(fieldElement.Elements.Item(Constants.JSON_PARAM_INDEXED).Value),
                                };

                                // The visible key acts as a switch. When it is present, the
                                // control-read-only and filter-field keys are read as well, and
                                // the unique-index key stays optional.
                                if (fieldElement.Elements.Exists(Constants.JSON_PARAM_VISIBLE))
                                {
                                    field.ControlVisible = VelrinexConvert.ToBoolean(fieldElement.Elements.Item(Constants.JSON_PARAM_VISIBLE).Value);
                                    field.ControlReadOnly = VelrinexConvert.ToBoolean(fieldElement.Elements.Item(Constants.JSON_PARAM_CONTROLREADONLY).Value);
                                    field.FilterField = VelrinexConvert.ToBoolean(fieldElement.Elements.Item(Constants.JSON_PARAM_FILTERFIELD).Value);

                                    if (fieldElement.Elements.Exists(Constants.JSON_PARAM_UNIQUEINDEXFIELD))
                                        field.UniqueIndexField = VelrinexConvert.ToBoolean(fieldElement.Elements.Item(Constants.JSON_PARAM_UNIQUEINDEXFIELD).Value);
                                    else
                                        field.UniqueIndexField = false;
                                }
                                else
                                {
                                    // When no visible key is sent, the field defaults to shown,
                                    // editable, not a filter field and not a unique index field.
                                    field.ControlVisible = true;
                                    field.ControlReadOnly = false;
                                    field.FilterField = false;
                                    field.UniqueIndexField = false;
                                }

                                // The exists-in-database flag is required on every field, and the
                                // caption is set after construction.
                                field.ExistsInDatabase =
                                    VelrinexConvert.ToBoolean(fieldElement.Elements.Item(Constants.JSON_PARAM_EXISTSINDATABASE).Value);
                                field.Caption = caption;

                                // If a field name repeats within one object, the first entry wins
                                // and later ones are skipped.
                                if (objectFields.ContainsKey(field.Name))
                                    continue;

                                objectFields.Add(field.Name, field);
                            }
                        }
                        finally
                        {
                            fieldEnumerator.Dispose();
                        }
                    }
                    /* FIELDS ***************************************** END */
                    cChildDatabaseObjects childDatabaseObjects = null;

                    /* CHILD DATABASEOBJECTS ************************** BEGIN */
                    if (objectElement.Elements.Exists(Constants.JSON_PARAM_CHILDDATABASEOBJECTS)
                        && objectElement.Elements.Item(Constants.JSON_PARAM_CHILDDATABASEOBJECTS).Value == null)
                    {
                        IEnumerator<IJsonElement> childEnumerator = ((IEnumerable<IJsonElement>)objectElement.Elements.Item(Constants.JSON_PARAM_CHILDDATABASEOBJECTS).Elements).GetEnumerator();

                        try
                        {
                            while (childEnumerator.MoveNext())
                            {
                                IJsonElement childElement = (IJsonElement)childEnumerator.Current;

                                // The collection is created only when the first child arrives, so
                                // an empty child array also leaves ChildDatabaseObjects null.
                                if (childDatabaseObjects == null)
                                    childDatabaseObjects = new cChildDatabaseObjects();

                                childElement.ReadToken(childElement.Value.ToString());

                                string name = childElement.Elements.Item(Constants.JSON_PARAM_NAME).Value.ToString();
                                string className = childElement.Elements.Item(Constants.JSON_PARAM_CLASSNAME).Value.ToString();
                                string displayMember = childElement.Elements.Item(Constants.JSON_PARAM_DISPLAYMEMBER).Value.ToString();
                                string fieldName = childElement.Elements.Item(Constants.JSON_PARAM_FIELDNAME).Value.ToString();
                                string linkFieldName = childElement.Elements.Item(Constants.JSON_PARAM_LINKFIELDNAME).Value.ToString();
                                string valueMember = childElement.Elements.Item(Constants.JSON_PARAM_VALUEMEMBER).Value.ToString();
                                // Visible and read-only default to true and false when the child
                                // element has no visible key.
                                bool visible = true;
                                bool @readonly = false;

                                if (childElement.Elements.Exists(Constants.JSON_PARAM_VISIBLE))
                                {
                                    visible = VelrinexConvert.ToBoolean(childElement.Elements.Item(Constants.JSON_PARAM_VISIBLE).Value);
                                    // The child's control-read-only key is read only together with
                                    // its visible key.
                                    @readonly = VelrinexConvert.ToBoolean(childElement.Elements.Item(Constants.JSON_PARAM_CONTROLREADONLY).Value);
                                }

                                // Each child is keyed by its name, and its constructor takes value
                                // member before field name and link field name.
                                childDatabaseObjects.Add(name, new cChildDatabaseObject(
                                                                                        name,
                                                                                        className,
                                                                                        displayMember,
                                                                                        valueMember,
                                                                                        fieldName,
                                                                                        linkFieldName,
                                                                                        visible,
                                                                                        @readonly));
                            }
                        }
                        finally
                        {
                            childEnumerator.Dispose();
                        }
                    }
                    /* CHILD DATABASEOBJECTS ************************** END */
                    cActions actions = null;

                    /* ACTIONS **************************************** BEGIN */
                    if (objectElement.Elements.Exists(Constants.JSON_PARAM_ACTIONS)
                        && objectElement.Elements.Item(Constants.JSON_PARAM_ACTIONS).Value == null)
                    {
                        IEnumerator<IJsonElement> actionEnumerator = ((IEnumerable<IJsonElement>)objectElement.Elements.Item(Constants.JSON_PARAM_ACTIONS).Elements).GetEnumerator();

                        try
                        {
                            while (actionEnumerator.MoveNext())
                            {
                                IJsonElement actionElement = (IJsonElement)actionEnumerator.Current;

                                // The actions collection is created lazily on the first action, so
                                // an empty action array leaves it null.
                                if (actions == null)
                                    actions = new cActions();

                                actionElement.ReadToken(actionElement.Value.ToString());

                                string key = actionElement.Elements.Item(Constants.JSON_PARAM_NAME).Value.ToString();
                                string caption = actionElement.Elements.Item(Constants.JSON_PARAM_CAPTION).Value.ToString();
                                // Both action flags go through VelrinexConvert.ToBoolean, unlike
                                // the direct bool casts used for fields.
                                bool isChildAction = VelrinexConvert.ToBoolean(actionElement.Elements.Item(Constants.JSON_PARAM_ISCHILDACTION).Value);
                                bool isAlwaysAvailable = VelrinexConvert.ToBoolean(actionElement.Elements.Item(Constants.JSON_PARAM_ISALWAYSAVAILABLE).Value);

                                // Each action is keyed by its name, and String.Empty is passed as
                                // the first cAction argument.
                                actions.Add(key, new cAction(String.Empty, key, caption, isChildAction, isAlwaysAvailable));
                            }
                        }
                        finally
                        {
                            actionEnumerator.Dispose();
                        }
                    }
                    /* ACTIONS **************************************** END */
                    CObjectFields objectFieldsEntry = new CObjectFields
                    {
                        ObjectName = objectName,
                        ObjectFields = objectFields,
                        ChildDatabaseObjects = childDatabaseObjects,
                        Actions = actions,
                    };

                    // The cache for this connector is fetched once per object. Assigning through
                    // the ObjectFields indexer replaces any earlier entry with the same object
                    // name.
                    ServerDataCache serverDataCache = ServerDataCacheManager.GetCache(this);
                    serverDataCache.ObjectFields[objectFieldsEntry.ObjectName] = objectFieldsEntry;
                    serverDataCache.ServerObjects.Add(new CServerObject
                    {
                        Name = objectFieldsEntry.ObjectName,
                        IsDocumentObject = objectFieldsEntry.ObjectFields.IsDocumentItem(),
                    });
                }
            }
            finally
            {
                // The outer enumerator is disposed even when parsing an object throws. Any objects
                // already written to the cache by then stay there.
                objectEnumerator.Dispose();
            }
        }
        #endregion Private methods
        #endregion GetObjectFields...
    }
}
