using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

// ReSharper disable ExplicitCallerInfoArgument
// ReSharper disable UnusedVariable
// ReSharper disable ArrangeObjectCreationWhenTypeEvident
// ReSharper disable ArrangeObjectCreationWhenTypeNotEvident
// ReSharper disable IdentifierTypo
// ReSharper disable StringLiteralTypo
// ReSharper disable InconsistentNaming

namespace Velrinex.Client.Common.Json
{
    public partial class Json
    {
        /// <summary>
        /// Builds the OpenDataSet request from a structured filter. Every array property (field
        /// names, aggregates, query parameters, attributes, filters, order-by) is always written,
        /// as an empty array when its input is null, so the body always carries those keys. The
        /// linked-record block appears only when fromRecordFields is not null.
        /// </summary>
        public JsonMethod GetMethodOpenDataSet(int version, string? name, cFieldNames? fieldNames, cAggregateFields? aggregateFields,
            DynamicQueryParameters? dynamicQueryParameters, Dictionary<string, object?>? attributes, cFilter filter, cOrderBy? orderBy,
            int maxRecords, int fetchBlockSize, bool getBlobFieldValue, bool setControlState, string? fromObjectName, string? fromFieldName,
            cFields? fromRecordFields, bool checkAttachments, bool checkComments, bool checkLikes, bool withoutAdditonalFilters)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            JsonFilters jsonFilters = new JsonFilters();
            // The filter and order-by helpers are built before the writer opens, so any failure in
            // them occurs before any output is produced.
            jsonFilters.CreateFilters(filter);

            JsonOrderBy jsonOrderBy = new JsonOrderBy();
            jsonOrderBy.CreateOrderBy(orderBy);

            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                // The header is written ahead of the body object, so its output comes first in the
                // text handed to JsonMethod.
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();

                jsonWriter.WritePropertyName(JsonString.name);
                jsonWriter.WriteValue(name);

                jsonWriter.WritePropertyName(JsonString.maxRecords);
                jsonWriter.WriteValue(maxRecords);

                jsonWriter.WritePropertyName(JsonString.fetchBlockSize);
                jsonWriter.WriteValue(fetchBlockSize);

                jsonWriter.WritePropertyName(JsonString.checkAttachments);
                jsonWriter.WriteValue(checkAttachments);

                jsonWriter.WritePropertyName(JsonString.checkComments);
                jsonWriter.WriteValue(checkComments);

                jsonWriter.WritePropertyName(JsonString.withoutAdditonalFilters);
                jsonWriter.WriteValue(withoutAdditonalFilters);

                jsonWriter.WritePropertyName(JsonString.checkLikes);
                jsonWriter.WriteValue(checkLikes);

                jsonWriter.WritePropertyName(JsonString.getBlobFieldValue);
                jsonWriter.WriteValue(getBlobFieldValue);

                jsonWriter.WritePropertyName(JsonString.setControlState);
                jsonWriter.WriteValue(setControlState);

                jsonWriter.WritePropertyName(JsonString.FieldNames);
                jsonWriter.WriteStartArray();
                if (fieldNames != null)
                {
                    foreach (var fieldName in fieldNames)
                    {
                        // Each entry is written as a single JSON value produced by the helper for
                        // the request version, so each element's shape depends on version.
                        jsonWriter.WriteValue(GetFieldDefinition(version, fieldName));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(JsonString.AggregateFields);
                jsonWriter.WriteStartArray();
                if (aggregateFields != null)
                {
                    foreach (cAggregateField aggregateField in aggregateFields)
                    {
                        jsonWriter.WriteValue(GetAggregateFieldDefinition(version, aggregateField));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(JsonString.DynamicQueryParameters);
                jsonWriter.WriteStartArray();
                if (dynamicQueryParameters != null)
                {
                    foreach (var dynamicQueryParameter in dynamicQueryParameters)
                    {
                        jsonWriter.WriteValue(GetDynamicQueryParameterDefinition(version, dynamicQueryParameter));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(JsonString.Attributes);
                jsonWriter.WriteStartArray();
                if (attributes != null)
                {
                    foreach (KeyValuePair<string, object?> attribute in attributes)
                    {
                        jsonWriter.WriteValue(GetAttributeDefinition(version, attribute.Key, attribute.Value));
                    }
                }
                jsonWriter.WriteEnd();


                //Filters
                jsonWriter.WritePropertyName(JsonString.Filters);
                jsonWriter.WriteStartArray();
                // jsonFilters is always assigned above, so this check never skips the loop; an
                // empty filter yields an empty array.
                if (jsonFilters != null)
                {
                    foreach (JsonFilter filterField in jsonFilters)
                    {
                        jsonWriter.WriteValue(GetJSONFilterDefinition(version, filterField));
                    }
                }

                jsonWriter.WriteEnd();

                //OrderBy
                jsonWriter.WritePropertyName(JsonString.OrderBy);
                jsonWriter.WriteStartArray();
                if (orderBy != null)
                {
                    foreach (JsonOrderByField orderByField in jsonOrderBy)
                    {
                        jsonWriter.WriteValue(GetOrderByDefinition(version, orderByField));
                    }
                }

                jsonWriter.WriteEnd();


                // The presence of fromRecordFields alone decides whether fromObjectName and
                // fromFieldName are written; when it is non-null they are written even if null, as
                // JSON null.
                if (fromRecordFields != null)
                {
                    jsonWriter.WritePropertyName(JsonString.fromObjectName);
                    jsonWriter.WriteValue(fromObjectName);

                    jsonWriter.WritePropertyName(JsonString.fromFieldName);
                    jsonWriter.WriteValue(fromFieldName);

                    jsonWriter.WritePropertyName(JsonString.fromRecordFields);
                    jsonWriter.WriteStartArray();
                    foreach (var fromRecordField in fromRecordFields)
                    {
                        // Entries whose key contains a colon are left out of fromRecordFields;
                        // only keys without ':' are sent. An empty fromRecordFields still writes
                        // the three linked-record properties with an empty array.
                        if (fromRecordField.Key.IndexOf(":", StringComparison.Ordinal) < 0)
                        {
                            jsonWriter.WriteValue(GetJSONRecordFieldDefinition(version, fromRecordField.Value));
                        }
                    }

                    jsonWriter.WriteEnd();
                }

                jsonWriter.WriteEndObject();
                // ToString is taken inside the using block, before the writer is disposed. The
                // JsonTextWriter writes into stringWriter, which is shared with the JsonMethod
                // text.
                return new JsonMethod(ProcedureName.OpenDataSet, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Variant of OpenDataSet that sends a filter text instead of a structured filter. Unlike
        /// the other overload, it writes no Filters or Attributes array at all, so those keys are
        /// absent rather than empty.
        /// </summary>
        public JsonMethod GetMethodOpenDataSet(int version, string? name, cFieldNames? fieldNames, cAggregateFields? aggregateFields,
            DynamicQueryParameters? dynamicQueryParameters, Dictionary<string, object?>? attributes, string? filterText,
            bool filterTextFullText, cOrderBy orderBy, int maxRecords, int fetchBlockSize, bool getBlobFieldValue, bool setControlState,
            string? fromObjectName, string? fromFieldName, cFields? fromRecordFields, bool checkAttachments, bool checkComments, bool checkLikes,
            bool withoutAdditonalFilters)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());

            JsonOrderBy jsonOrderBy = new JsonOrderBy();
            // CreateOrderBy runs before the null check further down, so it receives orderBy even
            // when that is null. This overload declares orderBy non-nullable but still checks it
            // for null when writing.
            jsonOrderBy.CreateOrderBy(orderBy);

            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();

                jsonWriter.WritePropertyName(JsonString.name);
                jsonWriter.WriteValue(name);

                jsonWriter.WritePropertyName(JsonString.maxRecords);
                jsonWriter.WriteValue(maxRecords);

                jsonWriter.WritePropertyName(JsonString.fetchBlockSize);
                jsonWriter.WriteValue(fetchBlockSize);

                jsonWriter.WritePropertyName(JsonString.checkAttachments);
                jsonWriter.WriteValue(checkAttachments);

                jsonWriter.WritePropertyName(JsonString.checkComments);
                jsonWriter.WriteValue(checkComments);

                jsonWriter.WritePropertyName(JsonString.withoutAdditonalFilters);
                jsonWriter.WriteValue(withoutAdditonalFilters);

                jsonWriter.WritePropertyName(JsonString.checkLikes);
                jsonWriter.WriteValue(checkLikes);

                jsonWriter.WritePropertyName(JsonString.getBlobFieldValue);
                jsonWriter.WriteValue(getBlobFieldValue);

                jsonWriter.WritePropertyName(JsonString.setControlState);
                jsonWriter.WriteValue(setControlState);

                jsonWriter.WritePropertyName(JsonString.FieldNames);
                jsonWriter.WriteStartArray();
                if (fieldNames != null)
                {
                    foreach (var fieldName in fieldNames)
                    {
                        jsonWriter.WriteValue(GetFieldDefinition(version, fieldName));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(JsonString.AggregateFields);
                jsonWriter.WriteStartArray();
                if (aggregateFields != null)
                {
                    foreach (cAggregateField aggregateField in aggregateFields)
                    {
                        jsonWriter.WriteValue(GetAggregateFieldDefinition(version, aggregateField));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(JsonString.DynamicQueryParameters);
                jsonWriter.WriteStartArray();
                if (dynamicQueryParameters != null)
                {
                    foreach (var dynamicQueryParameter in dynamicQueryParameters)
                    {
                        jsonWriter.WriteValue(GetDynamicQueryParameterDefinition(version, dynamicQueryParameter));
                    }
                }

                jsonWriter.WriteEnd();


                // filterText and filterTextFullText are written together and only when filterText
                // is not null. An empty string is still sent, while null drops both keys, so
                // filterTextFullText alone never reaches the server.
                if (filterText != null)
                {
                    jsonWriter.WritePropertyName(JsonString.filterText);
                    jsonWriter.WriteValue(filterText);

                    jsonWriter.WritePropertyName(JsonString.filterTextFullText);
                    jsonWriter.WriteValue(filterTextFullText);
                }

                //OrderBy
                jsonWriter.WritePropertyName(JsonString.OrderBy);
                jsonWriter.WriteStartArray();
                // When orderBy is null the array stays empty and jsonOrderBy is not enumerated,
                // even though it was already built.
                if (orderBy != null)
                {
                    foreach (JsonOrderByField orderByField in jsonOrderBy)
                    {
                        jsonWriter.WriteValue(GetOrderByDefinition(version, orderByField));
                    }
                }

                jsonWriter.WriteEnd();


                if (fromRecordFields != null)
                {
                    jsonWriter.WritePropertyName(JsonString.fromObjectName);
                    jsonWriter.WriteValue(fromObjectName);

                    jsonWriter.WritePropertyName(JsonString.fromFieldName);
                    jsonWriter.WriteValue(fromFieldName);

                    jsonWriter.WritePropertyName(JsonString.fromRecordFields);
                    jsonWriter.WriteStartArray();
                    foreach (var fromRecordField in fromRecordFields)
                    {
                        if (fromRecordField.Key.IndexOf(":", StringComparison.Ordinal) < 0)
                        {
                            jsonWriter.WriteValue(GetJSONRecordFieldDefinition(version, fromRecordField.Value));
                        }
                    }

                    jsonWriter.WriteEnd();
                }

                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.OpenDataSet, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Builds the DoObjectProcess request. The object name goes under the same "name" key that
        /// dataset requests use. processParameters is always an array, empty when null.
        /// </summary>
        public JsonMethod GetMethodDoObjectProcess(int version, string objectName, string processName, cProcessParameters? processParameters)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);

                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(JsonString.name);
                jsonWriter.WriteValue(objectName);

                jsonWriter.WritePropertyName(JsonString.processName);
                jsonWriter.WriteValue(processName);

                jsonWriter.WritePropertyName(JsonString.processParameters);
                if (processParameters == null)
                {
                    jsonWriter.WriteStartArray();
                    jsonWriter.WriteEnd();
                }
                else
                {
                    jsonWriter.WriteStartArray();
                    foreach (var processParameter in processParameters)
                    {
                        jsonWriter.WriteValue(GetProcessParameterDefinition(version, processParameter));
                    }

                    jsonWriter.WriteEnd();
                }

                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.DoObjectProcess, stringWriter.ToString());
            }
        }

        public JsonMethod GetMethodGetAttachmentObjects(int version, string recordGUID)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(JsonString.recordGUID);
                jsonWriter.WriteValue(recordGUID);
                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.GetAttachmentObjects, stringWriter.ToString());
            }
        }

        public JsonMethod GetMethodGetCommentObjects(int version, string recordGUID)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(JsonString.recordGUID);
                jsonWriter.WriteValue(recordGUID);
                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.GetCommentObjects, stringWriter.ToString());
            }
        }

        public JsonMethod GetMethodGetLikeObjects(int version, string recordGUID)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(JsonString.recordGUID);
                jsonWriter.WriteValue(recordGUID);
                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.GetLikeObjects, stringWriter.ToString());
            }
        }

        /// <summary>
        /// searchDatabaseObjects is iterated without a null check, so a null list throws before the
        /// request is finished. An empty list sends an empty array.
        /// </summary>
        public JsonMethod GetMethodGetFilteredRecordGUIDS(int version, string filterText, List<string> searchDatabaseObjects)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(JsonString.filterText);
                jsonWriter.WriteValue(filterText);

                jsonWriter.WritePropertyName(JsonString.searchDatabaseObjects);
                jsonWriter.WriteStartArray();
                foreach (var searchDatabaseObject in searchDatabaseObjects)
                {
                    jsonWriter.WriteValue(searchDatabaseObject);
                }

                jsonWriter.WriteEndArray();

                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.GetFilteredRecordGUIDS, stringWriter.ToString());
            }
        }

        /// <summary>
        /// The body is an empty object; only the header carries data for this request.
        /// </summary>
        public JsonMethod GetMethodGetWorkflowStates(int version)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.GetWorkflowStates, stringWriter.ToString());
            }
        }

        public JsonMethod GetMethodGetFirstFilterWords(int version, string word)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(JsonString.word);
                jsonWriter.WriteValue(word);
                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.GetFirstFilterWords, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Unlike the other builders, this method's name has no GetMethod prefix, but it likewise
        /// returns the request for the server procedure of the same name.
        /// </summary>
        public JsonMethod DataSetCancelEdit(int version, string name, string rowGUID, bool setControlState)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                WriteJSONHeader(version, jsonWriter);
                jsonWriter.WriteStartObject();

                jsonWriter.WritePropertyName(JsonString.name);
                jsonWriter.WriteValue(name);

                jsonWriter.WritePropertyName(JsonString.rowGUID);
                jsonWriter.WriteValue(rowGUID);

                jsonWriter.WritePropertyName(JsonString.setControlState);
                jsonWriter.WriteValue(setControlState);

                jsonWriter.WriteEndObject();
                return new JsonMethod(ProcedureName.DataSetCancelEdit, stringWriter.ToString());
            }
        }
    }
}
