/*
 * Print job list that adds lookup by GUID.
 */
using System.Collections.Generic;
using PrintJobModels;

namespace PrintSelection
{
    internal class PrintJobList : List<PrintJob>
    {
        public PrintJob FindByGuid(string guid)
        {
            // Case-sensitive exact match; returns the first hit, or null when none match.
            return this.Find(pd => pd.GUID == guid);
        }
    }
}
