/*
 * Builds the JSON bodies of client requests and wraps each in a JsonMethod that pairs the text
 * with a method-name constant. The requests cover opening a data set, running an object process,
 * reading attachment, comment or like objects for a record, searching record GUIDs, reading
 * workflow states, looking up filter words and cancelling a data-set edit. Every method creates a
 * StringWriter over a StringBuilder and a JsonTextWriter on top of it, then lets
 * SetJSONWriterSettings configure that writer for the requested version. It then writes exactly
 * one object and returns the accumulated text. Nested items are turned into array elements by
 * helper methods whose results go through WriteValue.
 */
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
        /// Builds the OpenDataSet body using a structured cFilter. The scalar properties come
        /// first, then the FieldNames, AggregateFields, DynamicQueryParameters, Attributes, Filters
        /// and OrderBy arrays, and last the optional from-record block. All six of these arrays are
        /// written even when their source is null or empty, so the receiver always finds those
        /// keys. For example, with only a name and maxRecords 50 set, the body still contains six
        /// empty arrays.
        /// </summary>
        public JsonMethod GetMethodOpenDataSet(int version, string? name, cFieldNames? fieldNames, cAggregateFields? aggregateFields,
            DynamicQueryParameters? dynamicQueryParameters, Dictionary<string, object?>? attributes, cFilter filter, cOrderBy? orderBy,
            int maxRecords, int fetchBlockSize, bool getBlobFieldValue, bool setControlState, string? fromObjectName, string? fromFieldName,
            cFields? fromRecordFields, bool checkAttachments, bool checkComments, bool checkLikes, bool withoutAdditonalFilters)
        {
            // Each method owns its own StringWriter and builder, so separate calls never share
            // output text.
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            // The filter and order-by conversions run before the writer is opened, so the JSON
            // writing below only iterates their prepared results.
            JsonFilters jsonFilters = new JsonFilters();
            jsonFilters.CreateFilters(filter);

            JsonOrderBy jsonOrderBy = new JsonOrderBy();
            jsonOrderBy.CreateOrderBy(orderBy);

            // The using block disposes the writer even if a helper throws partway through an
            // array, and the return inside it takes the text before that disposal.
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                // The version's writer settings are applied before the body object is opened.
                SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();

                // The property order of the scalars is fixed by this sequence, and the second
                // overload repeats the same order.
                jsonWriter.WritePropertyName(cJSONPropertyNames.Name);
                jsonWriter.WriteValue(name);

                jsonWriter.WritePropertyName(cJSONPropertyNames.MaxRecords);
                jsonWriter.WriteValue(maxRecords);

                jsonWriter.WritePropertyName(cJSONPropertyNames.FetchBlockSize);
                jsonWriter.WriteValue(fetchBlockSize);

                jsonWriter.WritePropertyName(cJSONPropertyNames.CheckAttachments);
                jsonWriter.WriteValue(checkAttachments);

                jsonWriter.WritePropertyName(cJSONPropertyNames.CheckComments);
                jsonWriter.WriteValue(checkComments);

                jsonWriter.WritePropertyName(cJSONPropertyNames.WithoutAdditonalFilters);
                jsonWriter.WriteValue(withoutAdditonalFilters);

                jsonWriter.WritePropertyName(cJSONPropertyNames.CheckLikes);
                jsonWriter.WriteValue(checkLikes);

                jsonWriter.WritePropertyName(cJSONPropertyNames.GetBlobFieldValue);
                jsonWriter.WriteValue(getBlobFieldValue);

                jsonWriter.WritePropertyName(cJSONPropertyNames.SetControlState);
                jsonWriter.WriteValue(setControlState);

                jsonWriter.WritePropertyName(cJSONPropertyNames.FieldNames);
                // The array is opened unconditionally; when fieldNames is null the loop is skipped
                // and WriteEnd closes it as [].
                jsonWriter.WriteStartArray();
                if (fieldNames != null)
                {
                    foreach (var fieldName in fieldNames)
                    {
                        // Each field name becomes one array element, rendered by
                        // WriteJsonResultObjectMethod for the same version.
                        jsonWriter.WriteValue(WriteJsonResultObjectMethod(version, fieldName));
                    }
                }

                // WriteEnd closes whatever container is innermost, which here is the FieldNames
                // array, so every Start call must be matched before the next property name.
                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(cJSONPropertyNames.AggregateFields);
                jsonWriter.WriteStartArray();
                if (aggregateFields != null)
                {
                    foreach (cAggregateField aggregateField in aggregateFields)
                    {
                        // Each aggregate field contributes one element, produced by
                        // WriteJsonResultObjectAggregatefield.
                        jsonWriter.WriteValue(WriteJsonResultObjectAggregatefield(version, aggregateField));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(cJSONPropertyNames.DynamicQueryParameters);
                jsonWriter.WriteStartArray();
                if (dynamicQueryParameters != null)
                {
                    foreach (var dynamicQueryParameter in dynamicQueryParameters)
                    {
                        // Dynamic query parameters go through WriteDynamicWhereParameter, one
                        // element per parameter, in the collection's enumeration order.
                        jsonWriter.WriteValue(WriteDynamicWhereParameter(version, dynamicQueryParameter));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(cJSONPropertyNames.Attributes);
                jsonWriter.WriteStartArray();
                if (attributes != null)
                {
                    foreach (KeyValuePair<string, object?> attribute in attributes)
                    {
                        // Each dictionary entry becomes one element through
                        // WriteNameValueParameter; a null value is passed on as is, and element
                        // order follows the dictionary's enumeration.
                        jsonWriter.WriteValue(WriteNameValueParameter(version, attribute.Key, attribute.Value));
                    }
                }
                jsonWriter.WriteEnd();


                //Filters
                jsonWriter.WritePropertyName(cJSONPropertyNames.Filters);
                jsonWriter.WriteStartArray();
                if (jsonFilters != null)
                {
                    // Iterates the JsonFilter entries that CreateFilters produced from the cFilter
                    // argument, and renders each one with GetJSONFilterDefinition.
                    foreach (JsonFilter filterField in jsonFilters)
                    {
                        jsonWriter.WriteValue(GetJSONFilterDefinition(version, filterField));
                    }
                }

                jsonWriter.WriteEnd();

                //OrderBy
                jsonWriter.WritePropertyName(cJSONPropertyNames.OrderBy);
                jsonWriter.WriteStartArray();
                // The null test is on the original orderBy argument, not on jsonOrderBy, so a null
                // orderBy always yields an empty OrderBy array.
                if (orderBy != null)
                {
                    foreach (JsonOrderByField orderByField in jsonOrderBy)
                    {
                        // Each converted order-by field becomes one element through
                        // WriteOrderByParameter.
                        jsonWriter.WriteValue(WriteOrderByParameter(version, orderByField));
                    }
                }

                jsonWriter.WriteEnd();


                // The whole from-record block depends on fromRecordFields alone. When it is null,
                // FromObjectName and FromFieldName are left out even if they were passed; when it
                // is set, null names are written as JSON null.
                if (fromRecordFields != null)
                {
                    jsonWriter.WritePropertyName(cJSONPropertyNames.FromObjectName);
                    jsonWriter.WriteValue(fromObjectName);

                    jsonWriter.WritePropertyName(cJSONPropertyNames.FromFieldName);
                    jsonWriter.WriteValue(fromFieldName);

                    jsonWriter.WritePropertyName(cJSONPropertyNames.FromRecordFields);
                    jsonWriter.WriteStartArray();
                    foreach (var fromRecordField in fromRecordFields)
                    {
                        // Entries whose key contains a colon are skipped, using ordinal
                        // comparison. With keys "Id" and "Id:Text", only the value under "Id" is
                        // written, through WriteJonResultObjectData.
                        if (fromRecordField.Key.IndexOf(":", StringComparison.Ordinal) < 0)
                        {
                            jsonWriter.WriteValue(WriteJonResultObjectData(version, fromRecordField.Value));
                        }
                    }

                    // Closes FromRecordFields before WriteEndObject closes the body; the array can
                    // end up empty if every key contained a colon.
                    jsonWriter.WriteEnd();
                }

                jsonWriter.WriteEndObject();
                // Pairs the finished text with the OpenDataSet method name; ToString is evaluated
                // before the using block disposes the writer.
                return new JsonMethod(cJSONMethodNames.OpenDataSet, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Builds the OpenDataSet body from plain filter text instead of a cFilter. It has no
        /// Attributes or Filters arrays; FilterText and FilterTextFullText take their place between
        /// DynamicQueryParameters and OrderBy. Everything else matches the first overload's layout
        /// and order.
        /// </summary>
        public JsonMethod GetMethodOpenDataSet(int version, string? name, cFieldNames? fieldNames, cAggregateFields? aggregateFields,
            DynamicQueryParameters? dynamicQueryParameters, Dictionary<string, object?>? attributes, string? filterText,
            bool filterTextFullText, cOrderBy orderBy, int maxRecords, int fetchBlockSize, bool getBlobFieldValue, bool setControlState,
            string? fromObjectName, string? fromFieldName, cFields? fromRecordFields, bool checkAttachments, bool checkComments, bool checkLikes,
            bool withoutAdditonalFilters)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());

            JsonOrderBy jsonOrderBy = new JsonOrderBy();
            // The order-by list is converted before writing, exactly as in the first overload.
            jsonOrderBy.CreateOrderBy(orderBy);

            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();

                jsonWriter.WritePropertyName(cJSONPropertyNames.Name);
                jsonWriter.WriteValue(name);

                jsonWriter.WritePropertyName(cJSONPropertyNames.MaxRecords);
                jsonWriter.WriteValue(maxRecords);

                jsonWriter.WritePropertyName(cJSONPropertyNames.FetchBlockSize);
                jsonWriter.WriteValue(fetchBlockSize);

                jsonWriter.WritePropertyName(cJSONPropertyNames.CheckAttachments);
                jsonWriter.WriteValue(checkAttachments);

                jsonWriter.WritePropertyName(cJSONPropertyNames.CheckComments);
                jsonWriter.WriteValue(checkComments);

                jsonWriter.WritePropertyName(cJSONPropertyNames.WithoutAdditonalFilters);
                jsonWriter.WriteValue(withoutAdditonalFilters);

                jsonWriter.WritePropertyName(cJSONPropertyNames.CheckLikes);
                jsonWriter.WriteValue(checkLikes);

                jsonWriter.WritePropertyName(cJSONPropertyNames.GetBlobFieldValue);
                jsonWriter.WriteValue(getBlobFieldValue);

                jsonWriter.WritePropertyName(cJSONPropertyNames.SetControlState);
                jsonWriter.WriteValue(setControlState);

                jsonWriter.WritePropertyName(cJSONPropertyNames.FieldNames);
                jsonWriter.WriteStartArray();
                if (fieldNames != null)
                {
                    foreach (var fieldName in fieldNames)
                    {
                        jsonWriter.WriteValue(WriteJsonResultObjectMethod(version, fieldName));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(cJSONPropertyNames.AggregateFields);
                jsonWriter.WriteStartArray();
                if (aggregateFields != null)
                {
                    foreach (cAggregateField aggregateField in aggregateFields)
                    {
                        jsonWriter.WriteValue(WriteJsonResultObjectAggregatefield(version, aggregateField));
                    }
                }

                jsonWriter.WriteEnd();

                jsonWriter.WritePropertyName(cJSONPropertyNames.DynamicQueryParameters);
                jsonWriter.WriteStartArray();
                if (dynamicQueryParameters != null)
                {
                    foreach (var dynamicQueryParameter in dynamicQueryParameters)
                    {
                        jsonWriter.WriteValue(WriteDynamicWhereParameter(version, dynamicQueryParameter));
                    }
                }

                jsonWriter.WriteEnd();


                // The two filter-text properties appear only when filterText is not null. An empty
                // string still counts as present and is sent along with its full-text flag.
                if (filterText != null)
                {
                    jsonWriter.WritePropertyName(cJSONPropertyNames.FilterText);
                    jsonWriter.WriteValue(filterText);

                    jsonWriter.WritePropertyName(cJSONPropertyNames.FilterTextFullText);
                    jsonWriter.WriteValue(filterTextFullText);
                }

                //OrderBy
                jsonWriter.WritePropertyName(cJSONPropertyNames.OrderBy);
                jsonWriter.WriteStartArray();
                // Although orderBy is declared non-nullable here, the same null guard as in the
                // first overload leaves the array empty if a null is passed at run time.
                if (orderBy != null)
                {
                    foreach (JsonOrderByField orderByField in jsonOrderBy)
                    {
                        jsonWriter.WriteValue(WriteOrderByParameter(version, orderByField));
                    }
                }

                jsonWriter.WriteEnd();


                if (fromRecordFields != null)
                {
                    jsonWriter.WritePropertyName(cJSONPropertyNames.FromObjectName);
                    jsonWriter.WriteValue(fromObjectName);

                    jsonWriter.WritePropertyName(cJSONPropertyNames.FromFieldName);
                    jsonWriter.WriteValue(fromFieldName);

                    jsonWriter.WritePropertyName(cJSONPropertyNames.FromRecordFields);
                    jsonWriter.WriteStartArray();
                    foreach (var fromRecordField in fromRecordFields)
                    {
                        // The same colon rule as in the first overload applies, so keys containing
                        // a colon are dropped from FromRecordFields.
                        if (fromRecordField.Key.IndexOf(":", StringComparison.Ordinal) < 0)
                        {
                            jsonWriter.WriteValue(WriteJonResultObjectData(version, fromRecordField.Value));
                        }
                    }

                    jsonWriter.WriteEnd();
                }

                jsonWriter.WriteEndObject();
                return new JsonMethod(cJSONMethodNames.OpenDataSet, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Builds the DoObjectProcess body: the object name under the Name key, the process name,
        /// and a ProcessParameters array.
        /// </summary>
        public JsonMethod GetMethodDoObjectProcess(int version, string objectName, string processName, cProcessParameters? processParameters)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);

                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(cJSONPropertyNames.Name);
                jsonWriter.WriteValue(objectName);

                jsonWriter.WritePropertyName(cJSONPropertyNames.ProcessName);
                jsonWriter.WriteValue(processName);

                jsonWriter.WritePropertyName(cJSONPropertyNames.ProcessParameters);
                // Both branches open and close the array, so a null processParameters yields []
                // rather than a missing key.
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
                        // Each process parameter is rendered by WriteJonResultObjectParameter as
                        // one array element, in enumeration order.
                        jsonWriter.WriteValue(WriteJonResultObjectParameter(version, processParameter));
                    }

                    jsonWriter.WriteEnd();
                }

                jsonWriter.WriteEndObject();
                return new JsonMethod(cJSONMethodNames.DoObjectProcess, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Sends only the record GUID. The comment and like variants below build the identical body
        /// and differ only in the method name attached to it.
        /// </summary>
        public JsonMethod GetMethodGetAttachmentObjects(int version, string recordGUID)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(cJSONPropertyNames.RecordGUID);
                // The GUID is written as a plain string; a null value would be written as JSON
                // null.
                jsonWriter.WriteValue(recordGUID);
                jsonWriter.WriteEndObject();
                return new JsonMethod(cJSONMethodNames.GetAttachmentObjects, stringWriter.ToString());
            }
        }

        public JsonMethod GetMethodGetCommentObjects(int version, string recordGUID)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(cJSONPropertyNames.RecordGUID);
                jsonWriter.WriteValue(recordGUID);
                jsonWriter.WriteEndObject();
                // Tagging with GetCommentObjects is the only thing that distinguishes this request
                // from the attachment and like requests.
                return new JsonMethod(cJSONMethodNames.GetCommentObjects, stringWriter.ToString());
            }
        }

        public JsonMethod GetMethodGetLikeObjects(int version, string recordGUID)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(cJSONPropertyNames.RecordGUID);
                jsonWriter.WriteValue(recordGUID);
                jsonWriter.WriteEndObject();
                // Same single-GUID body, tagged with the GetLikeObjects method name.
                return new JsonMethod(cJSONMethodNames.GetLikeObjects, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Sends search text plus the names of the database objects to search.
        /// searchDatabaseObjects must not be null, because the foreach over it would throw a
        /// NullReferenceException.
        /// </summary>
        public JsonMethod GetMethodGetFilteredRecordGUIDS(int version, string filterText, List<string> searchDatabaseObjects)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(cJSONPropertyNames.FilterText);
                jsonWriter.WriteValue(filterText);

                jsonWriter.WritePropertyName(cJSONPropertyNames.SearchDatabaseObjects);
                jsonWriter.WriteStartArray();
                foreach (var searchDatabaseObject in searchDatabaseObjects)
                {
                    // Each object name is written directly as a string element, with no helper
                    // conversion.
                    jsonWriter.WriteValue(searchDatabaseObject);
                }

                // WriteEndArray here closes the same array that WriteEnd would close elsewhere in
                // this class.
                jsonWriter.WriteEndArray();

                jsonWriter.WriteEndObject();
                return new JsonMethod(cJSONMethodNames.GetFilteredRecordGUIDS, stringWriter.ToString());
            }
        }

        /// <summary>
        /// The body is an empty object; the method name alone carries the request.
        /// </summary>
        public JsonMethod GetMethodGetWorkflowStates(int version)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);
                // Opening and closing an object with nothing in between produces {} under the
                // version's writer settings.
                jsonWriter.WriteStartObject();
                jsonWriter.WriteEndObject();
                return new JsonMethod(cJSONMethodNames.GetWorkflowStates, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Builds a body with the single Word property, tagged with the GetFirstFilterWords method
        /// name.
        /// </summary>
        public JsonMethod GetMethodGetFirstFilterWords(int version, string word)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName(cJSONPropertyNames.Word);
                jsonWriter.WriteValue(word);
                jsonWriter.WriteEndObject();
                return new JsonMethod(cJSONMethodNames.GetFirstFilterWords, stringWriter.ToString());
            }
        }

        /// <summary>
        /// Builds the DataSetCancelEdit body from the data-set name, the row GUID and the
        /// control-state flag. It returns a JsonMethod in the same way as the GetMethod builders
        /// above.
        /// </summary>
        public JsonMethod DataSetCancelEdit(int version, string name, string rowGUID, bool setControlState)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            using (JsonWriter jsonWriter = new JsonTextWriter(stringWriter))
            {
                SetJSONWriterSettings(version, jsonWriter);
                jsonWriter.WriteStartObject();

                jsonWriter.WritePropertyName(cJSONPropertyNames.Name);
                jsonWriter.WriteValue(name);

                jsonWriter.WritePropertyName(cJSONPropertyNames.RowGUID);
                jsonWriter.WriteValue(rowGUID);

                jsonWriter.WritePropertyName(cJSONPropertyNames.SetControlState);
                jsonWriter.WriteValue(setControlState);

                jsonWriter.WriteEndObject();
                // Property order here is Name, RowGUID and then SetControlState, as written above;
                // the method name constant tags the request.
                return new JsonMethod(cJSONMethodNames.DataSetCancelEdit, stringWriter.ToString());
            }
        }
    }
}
