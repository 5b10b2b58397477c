/*
 * Holds a fixed table of tunnel restriction kinds, each with a three-letter code, a readable label
 * and two icon references, and looks them up by code. The static constructor fills the shared
 * Items list once, before any use of the class. GetTunnelRestriction then scans that list for a
 * code and returns the matching entry or null.
 */
using System;
using System.Collections.Generic;

namespace Velrinex.Types {
    /// <summary>
    /// Type: List, Class of all used TunnelRestrictions
    /// </summary>
    public abstract class TunnelRestrictions {
        /// <summary>
        /// The runtime calls this static constructor once, before the first access to Items or
        /// GetTunnelRestriction, so lookups never see an empty list.
        /// </summary>
        static TunnelRestrictions() {
            Items = new List<TunnelRestriction>();
            // Arguments are code, label, and two icon references; the twelve codes are distinct,
            // and their order here is the order of Items.
            Items.Add(new TunnelRestriction("COR", "corridor", "streetscape.svg#tunnel-corridor", "street/street-icons.html#corridor"));
            Items.Add(new TunnelRestriction("CAR", "cargo shuttle", "streetscape.svg#tunnel-cargoshuttle", "street/street-icons.html#tc-shuttle"));
            Items.Add(new TunnelRestriction("BUS", "bus layby", "street/street-icons.html#layby", "street/street-icons.html#layby"));
            Items.Add(new TunnelRestriction("EME", "emergency road", "streetscape.svg#tunnel-emergencyroad", "street/street-icons.html#emergency-road"));
            Items.Add(new TunnelRestriction("BIK", "bike lane", "streetscape.svg#tunnel-bikelane", "street/street-icons.html#tc-bike"));
            Items.Add(new TunnelRestriction("PAR", "parking bay", "streetscape.svg#tunnel-parkingbay", "street/street-icons.html#bay"));
            Items.Add(new TunnelRestriction("NOE", "no entry", "streetscape.svg#tunnel-no_entry_alt", "street/street-icons.html#tc-no-entry-sign"));
            Items.Add(new TunnelRestriction("VLA", "vehicle lane (main capacity/inbound traffic)", "streetscape.svg#tunnel-vehiclelane-main", "street/street-icons.html#tc-capacity-inbound"));
            Items.Add(new TunnelRestriction("VLR", "vehicle lane (minor capacity/outbound traffic)", "streetscape.svg#tunnel-vehiclelane-minor", "street/street-icons.html#tc-capacity-outbound"));
            Items.Add(new TunnelRestriction("VSB", "separator for bikes and shuttle traffic (flex)", "street/street-icons.html#separator-flex-point", "street/street-icons.html#separator-flex-point"));
            Items.Add(new TunnelRestriction("VSM", "street median", "street/street-icons.html#median", "street/street-icons.html#median"));
            Items.Add(new TunnelRestriction("VSE", "end of flex zone", "street/street-icons.html#separator-flex-zone-end", "street/street-icons.html#separator-flex-zone-end"));
        }
        /// <summary>
        /// Gets a list of all Used TunnelRestrictions
        /// </summary>
        /// <value>The items.</value>
        public static List<TunnelRestriction> Items { get; }
        /// <summary>
        /// Gets the tunnel restriction by the code
        /// </summary>
        /// <param name="code">Code.</param>
        public static TunnelRestriction GetTunnelRestriction(String code) {
            // This is a linear scan in insertion order with case-sensitive string equality, so
            // "VLA" matches but "vla" does not. If a duplicate code were added, the earlier entry
            // would win.
            foreach (var f in Items) {
                if (f.Code == code)
                    return f;
            }
            // An unknown code, such as "XYZ", falls through to here, so callers must handle a null
            // result.
            return null;
        }
    }
}
