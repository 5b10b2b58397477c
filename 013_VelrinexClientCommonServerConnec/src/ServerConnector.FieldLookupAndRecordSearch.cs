/*
 * Resolves field metadata by walking dotted field paths across linked database objects, and asks
 * the server for records and word suggestions that match filter text. The field lookup reads an
 * object's field list, adds that field's caption and follows its link through
 * GetFieldInDatabaseObject for the rest of the path. Both search methods build a request with the
 * Json helper, send it with DoMethod under the current session and turn the reply into a list.
 * Record search rethrows failures, while word lookup logs them and returns what it has gathered.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Types;
using MField = Velrinex.Database.cField;
using MFields = Velrinex.Database.cFields;

namespace Velrinex.Client.Common.ServerConnector
{
    public partial class ServerConnector :
        IServerConnector,
        IDisposable
    {
        /// <summary>
        /// Resolves one path segment per call and hands the same result object down the chain. For
        /// "Order.Customer", it looks up "Order" here and then resolves "Customer" in the object
        /// that "Order" links to. Only the final, undotted segment copies link, type and control
        /// type, so earlier segments add only captions.
        /// </summary>
        private async Task<MField> GetFieldInDatabaseObjectInternal(string databaseObjectName, string fieldName, MField field)
        {
            int nPos;

            MFields f;
            MField result = default;
            MField g;
            MField h;
            string j;

            try
            {
                result = field;

                f = await GetObjectFieldsWithoutCopy(databaseObjectName);

                nPos = fieldName.IndexOf(".", StringComparison.Ordinal);

                if (result == null)
                {
                    // With no field passed in, a new Object-typed field named after the full path
                    // starts the chain.
                    result = new MField(fieldName, eFieldType.Object);
                }

                // A dot at position 0 does not count, so such a name is looked up whole in the
                // else branch.
                if (nPos > 0)
                {
                    j = fieldName.Substring(0, nPos);

                    g = f.Item(j);
                    if (g == null)
                    {
                        return result;
                    }

                    // Captions build up along the path, giving for example "Order - Customer".
                    result.Caption = result.Caption.Length > 0
                        ? result.Caption + " - " + g.Caption
                        : g.Caption;

                    // If the first segment has no linked object, the rest of the path is dropped
                    // and the captions gathered so far are returned.
                    if (f.Item(j).LinkDatabaseObject.Length > 0)
                    {
                        // Passes on everything after the first dot, so "Order.Customer.Name"
                        // continues as "Customer.Name".
                        result = await GetFieldInDatabaseObject(f.Item(j).LinkDatabaseObject, fieldName.Substring(nPos + 1, fieldName.Length - nPos - 1), result);
                    }
                }
                else
                {
                    // As in the dotted branch, an unknown name returns the field built so far.
                    h = f.Item(fieldName);
                    if (h == null)
                    {
                        return result;
                    }

                    result.Caption = result.Caption.Length > 0
                        ? result.Caption + " - " + h.Caption
                        : h.Caption;

                    result.LinkDatabaseObject = h.LinkDatabaseObject;
                    result.Type = h.Type;
                    result.ControlType = h.ControlType;
                }
            }
            catch (Exception)
            {
                result = null;
                throw;
            }

            return result;
        }

        public async Task<List<IObjectSearchRecord>> GetFilteredRecordGUIDS(string filterText)
        {
            List<IObjectSearchRecord> result = default;

            string JSON;

            var JsonParser = new Velrinex.Client.Common.Json.Json();

            try
            {
                result = new List<IObjectSearchRecord>();

                IActiveUserInfo userData = GetActiveUserData();

                // The search covers only the database objects listed in the active user's search
                // settings.
                JsonMethod methods = JsonParser.GetMethodGetFilteredRecordGUIDS(ActiveJSONVersion, filterText, userData.SearchDatabaseObjects);
                JSON = await DoMethod(SessionGUID, methods.Name, methods.Data);

                // An empty reply gives an empty list rather than null.
                if (JSON.Length > 0)
                {
                    JsonElement json = new JsonElement(JSON);

                    var elements = json.Elements.Item("e!filteredrecords!filteredrecord!databaseobject").Elements;
                    foreach (var element in elements)
                    {
                        // Each element is read again from its own string value before its child
                        // entries are looked up.
                        element.ReadToken((string)element.Value);

                        result.Add(
                            new ObjectSearchRecord
                            {
                                DatabaseObject = ((element.Elements.Item("e!databaseobject").Value))!.ToString(),
                                RecordGUID = ((element.Elements.Item("e!recordguid").Value))!.ToString()
                            });
                    }
                }
            }
            catch (Exception)
            {
                result = null;
                throw;
            }

            return result;
        }


        public async Task<List<string>?> GetFirstFilterWords(string word)
        {
            List<string> result = null;

            string JSON;

            var JsonParser = new Velrinex.Client.Common.Json.Json();

            // The list is created before the try block, so a failure still returns an empty or
            // partly filled list.
            result = new List<string>();

            try
            {
                JsonMethod methods = JsonParser.GetMethodGetFirstFilterWords(ActiveJSONVersion, word);
                JSON = await DoMethod(SessionGUID, methods.Name, methods.Data);

                if (JSON.Length > 0)
                {
                    JsonElement json = new JsonElement(JSON);

                    // A reply with no word list gives an empty result.
                    if (json.Elements.Exists("e!wordlist!word"))
                    {
                        var elements = json.Elements.Item("e!wordlist!word").Elements;

                        foreach (var element in elements)
                        {
                            // The loop reuses the word parameter to hold each word it reads.
                            word = ((element.Value))!.ToString();
                            result.Add(word);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, ex);
            }

            return result;
        }


    }
}
