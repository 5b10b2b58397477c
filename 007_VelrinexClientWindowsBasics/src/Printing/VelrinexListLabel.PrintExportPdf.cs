using System;
using Velrinex.Client.Common.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;

#nullable disable

namespace Velrinex.Client.Windows.Basics.Printing
{
    public partial class VelrinexListLabel : IDisposable
    {
        /// <summary>
        /// Passes every argument to ExportPDF unchanged and adds null as the final argument;
        /// the awaited result is returned as is.
        /// </summary>
        private async Task<bool> Print(string objectName, string designGuid, List<UniqueFieldValues> list, cOrderBy cOrderBy, bool showResult, bool p4, string pdfFilename, bool bLabel)
        {
            return await ExportPDF(objectName, designGuid, list, cOrderBy, showResult, p4, pdfFilename, bLabel, null);
        }
    }
}
