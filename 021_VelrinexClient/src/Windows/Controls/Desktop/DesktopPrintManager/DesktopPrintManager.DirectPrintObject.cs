/*
 * Adds a DesktopPrintManager helper that prints one object directly by awaiting PrintDirect.
 */
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils.Types;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    public partial class DesktopPrintManager
    {
        private async Task DirectPrintObject(String guid, PrintType printType, bool bLabel, string objectName, List<UniqueFieldValues> listUniqueFieldValues ) {
            // Fixes the first argument as null and the last as true, and passes the other
            // arguments through unchanged and in order.
            await this.PrintDirect(null, guid, printType, bLabel, objectName, listUniqueFieldValues, true);
        }
    }
}
