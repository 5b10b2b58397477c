/*
 * Private async helpers of the server connector that resolve database object metadata. One reads a
 * single value from a filtered server table, one follows dotted field paths through linked
 * objects, and one picks the first child object flagged as a document object. Each awaits other
 * connector methods, so callers must await them too.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Localization;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.IO;
using System.Runtime.CompilerServices;
using StringHolders;

namespace Velrinex.Client.Common.ServerConnector;

public partial class ServerConnector : IServerConnector, IDisposable
{
    private async Task<string> GetDatabaseObjectFieldGUIDInternal(string databaseObjectName, string field)
    {
        // Both comparisons go into one filter, so the opened table holds only rows matching the
        // object's GUID and the given field together.
        cFilter filter = new();
        filter.Comparisons.Add(new cFilterComparison(Language.Strings.obj60.Replace(Communication.strArr0[7926]), eFieldComparison.Equal, this.GetDatabaseObjectGUID(databaseObjectName)));
        filter.Comparisons.Add(new cFilterComparison(Language.Strings.obj60.Replace(Communication.strArr0[6506]), eFieldComparison.Equal, field));
        ServerConnectorDataTable table = new ServerConnectorDataTable(this, Language.Strings.obj60.Replace(Communication.strArr0[17424]));
        await table.Open(filter, null);
        // The value is read from the table's current row after Open and converted with ToString.
        string result = table.Fields.Item(Language.Strings.obj60.Replace(Communication.strArr0[6518])).Value.ToString();
        table = null;
        return result;
    }

    private async Task<string> GetDatabaseObjectNameInternal(string fieldName, string baseDatabaseObject)
    {
        string objectName = baseDatabaseObject;
        if (fieldName.Contains(Language.Strings.obj60.Replace(Communication.strArr0[17274])))
        {
            // For a path like "a.b.c", the part before the first '.' ("a") is looked up in the
            // base object, and its LinkDatabaseObject becomes the new base.
            string databaseObject = (await this.GetFieldInDatabaseObject(baseDatabaseObject, fieldName.Substring(0, fieldName.IndexOf('.')))).LinkDatabaseObject;
            // The rest after the first '.' ("b.c") is resolved against the linked object, so each
            // dotted segment moves one link deeper.
            objectName = await this.GetDatabaseObjectName(fieldName.Substring(fieldName.IndexOf('.') + 1, fieldName.Length - (fieldName.IndexOf('.') + 1)), databaseObject);
        }

        return objectName;
    }

    private async Task<string> GetDocumentsChildDatabaseObjectInternal(string databaseObjectName)
    {
        string returnArgument = string.Empty;
        Velrinex.Database.cChildDatabaseObjects childObjects = await this.GetObjectChildDatabaseObjects(databaseObjectName);
        if (childObjects != null)
        {
            foreach (KeyValuePair<string, Velrinex.Database.cChildDatabaseObject> item in (Dictionary<string, Velrinex.Database.cChildDatabaseObject>)childObjects)
            {
                // Children that are not document objects are skipped; the first document child
                // ends the loop through the return below.
                if (!(await this.GetObjectInfo(item.Value.DatabaseObjectName)).IsDocumentObject)
                {
                    continue;
                }

                Velrinex.Database.cChildDatabaseObject val = item.Value;
                if (val != null)
                {
                    string childName = val.DatabaseObjectName;
                    // A null child name comes back as an empty string, the same result as when no
                    // document child exists.
                    if (childName == null)
                    {
                        childName = string.Empty;
                    }

                    returnArgument = childName;
                }

                return returnArgument;
            }
        }

        return string.Empty;
    }
}
