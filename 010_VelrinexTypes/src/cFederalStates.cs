/*
 * Holds a fixed, process-wide list of cFederalState entries, each tagged with a two-letter code.
 * The static constructor builds the list once, and callers read it through the static Items
 * property. Nothing is computed at run time: every entry is a literal, and the list keeps the
 * order written below.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    /// <summary>
    /// Declared abstract so no instance is created; it acts only as a static holder, and its one
    /// piece of state is the shared Items list.
    /// </summary>
    public abstract class cFederalStates
    {
        /// <summary>
        /// A get-only auto-property, so only the static constructor can assign it. After that,
        /// every caller gets the same List instance, and any change made through that reference is
        /// seen by all other callers.
        /// </summary>
        public static List<cFederalState> Items { get; }

        /// <summary>
        /// The runtime runs this once, before the first access to Items, so the list is complete
        /// whenever a caller reads it. If a constructor call here threw, the type would fail to
        /// initialize and each later access to Items would throw TypeInitializationException.
        /// </summary>
        static cFederalStates()
        {
            // Each entry passes a two-letter code plus five strings. The first 16 entries, AL
            // through IA, pass a non-null fifth string, and all later entries pass null there.
            // From the first BE onward, the second and third strings are 12 and 1 instead of 1 and
            // 2. Codes are not unique: BS and BE each appear twice near the end, and CA appears
            // both near the top and near the end. The list therefore holds separate entries with
            // the same code, and a scan in list order reaches the earlier one first.
            Items = new List<cFederalState>
            {
                new cFederalState("AL","1","2","3","4","5"),
                new cFederalState("AK","1","2","3","4","5"),
                new cFederalState("AZ","1","2","3","4","5"),
                new cFederalState("AR","1","2","3","4","5"),
                new cFederalState("CA","1","2","3","4","5"),
                new cFederalState("CO","1","2","3","4","5"),
                new cFederalState("CT","1","2","3","4","5"),
                new cFederalState("DE","1","2","3","4","5"),
                new cFederalState("DC","1","2","3","4","5"),
                new cFederalState("FL","1","2","3","4","5"),
                new cFederalState("GA","1","2","3","4","5"),
                new cFederalState("HI","1","2","3","4","5"),
                new cFederalState("ID","1","2","3","4","5"),
                new cFederalState("IL","1","2","3","4","5"),
                new cFederalState("IN","1","2","3","4","5"),
                new cFederalState("IA","1","2","3","4","5"),
                new cFederalState("KS","1","2","3","4",null),
                new cFederalState("KY","1","2","3","4",null),
                new cFederalState("LA","1","2","3","4",null),
                new cFederalState("ME","1","2","3","4",null),
                new cFederalState("MD","1","2","3","4",null),
                new cFederalState("MA","1","2","3","4",null),
                new cFederalState("MI","1","2","3","4",null),
                new cFederalState("MN","1","2","3","4",null),
                new cFederalState("MS","1","2","3","4",null),
                new cFederalState("MO","1","2","3","4",null),
                new cFederalState("MT","1","2","3","4",null),
                new cFederalState("NE","1","2","3","4",null),
                new cFederalState("NV","1","2","3","4",null),
                new cFederalState("NH","1","2","3","4",null),
                new cFederalState("NJ","1","2","3","4",null),
                new cFederalState("NM","1","2","3","4",null),
                new cFederalState("NY","1","2","3","4",null),
                new cFederalState("NC","1","2","3","4",null),
                new cFederalState("ND","1","2","3","4",null),
                new cFederalState("OH","1","2","3","4",null),
                new cFederalState("OK","1","2","3","4",null),
                new cFederalState("OR","1","2","3","4",null),
                new cFederalState("PA","1","2","3","4",null),
                new cFederalState("RI","1","2","3","4",null),
                new cFederalState("SC","1","2","3","4",null),
                new cFederalState("SD","1","2","3","4",null),
                new cFederalState("TN","1","2","3","4",null),
                new cFederalState("TX","1","2","3","4",null),
                new cFederalState("UT","1","2","3","4",null),
                new cFederalState("VT","1","2","3","4",null),
                new cFederalState("VA","1","2","3","4",null),
                new cFederalState("WA","1","2","3","4",null),
                new cFederalState("WV","1","2","3","4",null),
                new cFederalState("WI","1","2","3","4",null),
                new cFederalState("WY","1","2","3","4",null),
                new cFederalState("AS","1","2","3","4",null),
                new cFederalState("GU","1","2","3","4",null),
                new cFederalState("MP","1","2","3","4",null),
                new cFederalState("PR","1","2","3","4",null),
                new cFederalState("VI","1","2","3","4",null),
                new cFederalState("AA","1","2","3","4",null),
                new cFederalState("AE","1","2","3","4",null),
                new cFederalState("AP","1","2","3","4",null),
                new cFederalState("BL","1","2","3","4",null),
                new cFederalState("BW","1","2","3","4",null),
                new cFederalState("BY","1","2","3","4",null),
                new cFederalState("BE","12","1","3","4",null),
                new cFederalState("BB","12","1","3","4",null),
                new cFederalState("BN","12","1","3","4",null),
                new cFederalState("BR","12","1","3","4",null),
                new cFederalState("BQ","12","1","3","4",null),
                new cFederalState("BS","12","1","3","4",null),
                new cFederalState("BS","12","1","3","4",null),
                new cFederalState("BE","12","1","3","4",null),
                new cFederalState("BU","12","1","3","4",null),
                new cFederalState("CA","12","1","3","4",null),
                new cFederalState("CC","12","1","3","4",null),
                new cFederalState("CE","12","1","3","4",null),
                new cFederalState("CF","12","1","3","4",null),
            };
        }
    }
}
