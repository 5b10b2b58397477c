using System.Collections.Generic;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// Keeps at most one entry per design identifier as long as entries are only added through
    /// Item.
    /// </summary>
    public class VelrinexListLabelStoredDesigns : List<VelrinexListLabelStoredDesign>
    {
        /// <summary>
        /// Suche nach einem bestimmten Report als "StoredDesign"
        /// </summary>
        /// <param name="printDesignGuid">UID des Reports</param>
        /// <returns>Falls das Report bereits gespeichert ist, so wird
        /// erledigt die Referenz Object,<br />
        /// Ansonsten wird ein neues Object inkl. Intialisierung
        /// erzeugt und die Referenz darauf zurückgegeben.</returns>
        public VelrinexListLabelStoredDesign Item(string printDesignGuid)
        {
            // Comparison is culture-sensitive and case-sensitive, and an entry whose
            // PrintDesignGUID is null throws here.
            var foundStoredReport =
                Find(design =>
                    design.PrintDesignGUID.Equals(printDesignGuid, System.StringComparison.CurrentCulture));

            // A missing identifier creates and stores a new entry, so a lookup never returns null
            // and always grows the list on a miss.
            if (foundStoredReport == null)
            {
                VelrinexListLabelStoredDesign design = new VelrinexListLabelStoredDesign
                {
                    PrintDesignGUID = printDesignGuid
                };
                foundStoredReport = design;
                Add(foundStoredReport);
            }

            return foundStoredReport;
        }
    }
}
