/*
 * Exposes asynchronous print entry points that only forward to shared routines, filling some of
 * their arguments with null. Both PrintInvoice overloads call ExportXPSBI and return its string
 * result, differing only in whether dashboard variables reach it. PrintListLabel forwards to Print
 * and returns no value.
 */
using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Threading.Tasks;
using Velrinex.Database;
using Velrinex.Client.Common.ServerConnector;

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        public async Task<string> PrintInvoice(string objectName, string guid, Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable table,
          bool p, bool encryptFile, bool bLabel, cFields cFields)
        {
            // With no dashboard variables given, both trailing arguments of ExportXPSBI are null.
            return await ExportXPSBI(objectName, guid, table, p, encryptFile, bLabel, cFields, null, null);
        }

        public async Task<string> PrintInvoice(string objectName, string guid, Velrinex.Client.Common.ServerConnector.ServerConnectorDataTable table,
          bool p, bool encryptFile, bool bLabel, cFields cFields, IEnumerable<System.Tuple<string, string>> dashBoardVariables)
        {
            // Same call as the shorter overload except the last argument; the one before it is
            // still null.
            return await ExportXPSBI(objectName, guid, table, p, encryptFile, bLabel, cFields, null, dashBoardVariables);
        }

        public async Task PrintListLabel(string objectName, string printDesignGuid, cFilter filter, cOrderBy orderBy,
          bool bFirst, bool bLabel, bool showPrinterDialog, PrinterSettings printerSettings, PageSettings pageSettings,
          cFields additionalFields, IEnumerable<System.Tuple<string, string>> dashBoardVariables)
        {
            // Null fills Print's third argument, between the design guid and the filter; all other
            // arguments pass through unchanged.
            await Print(objectName, printDesignGuid, null, filter, orderBy, bFirst, bLabel, showPrinterDialog, printerSettings, pageSettings, additionalFields, dashBoardVariables);
        }
    }
}
