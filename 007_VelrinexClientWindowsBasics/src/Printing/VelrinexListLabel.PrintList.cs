/*
 * Adds two asynchronous list-printing entry points to VelrinexListLabel, and each awaits one
 * export method and returns its string result unchanged. PrintListAsync first resolves a design
 * file name from the object name, guid and bLabel flag, then passes it to ExportXPS with the
 * caller's field values, ordering and variables. PrintList3Async hands an already loaded table
 * straight to ExportXPSBI.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Basics.Printing;

public partial class VelrinexListLabel: IDisposable
{
    public async Task<string> PrintListAsync(string objectName, string guid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy cOrderBy, bool p, bool filter, bool bLabel = false, Dictionary<string, object> additionalVariables = null, IEnumerable<Tuple<string, string>> dashBoardVariables = null)
    {
        string lst = GetDefaultDesignFileName(objectName, guid, bLabel);
        // The value passed on to ExportXPS comes from GetDefaultDesignFileNameWithCheck for the
        // same objectName, guid and bLabel.
        lst = GetDefaultDesignFileNameWithCheck(objectName, guid, bLabel);

        // additionalVariables and dashBoardVariables default to null and go through exactly as the
        // caller supplied them.
        return await ExportXPS(objectName, guid, listUniqueFieldValues, cOrderBy, p, lst, bLabel, additionalVariables, dashBoardVariables);
    }

    public async Task<string> PrintList3Async(string objectName, string guid, ServerConnectorDataTable table, bool p, bool encryptFile, bool bLabel = false, cFields cFields = null, Dictionary<string, object> additionalVariables = null)
    {
        // Unlike PrintListAsync, no design file name is resolved here, and every argument goes
        // through unchanged, including encryptFile and a cFields that may be null.
        return await ExportXPSBI(objectName, guid, table, p, encryptFile, bLabel, cFields, additionalVariables);
    }
}
