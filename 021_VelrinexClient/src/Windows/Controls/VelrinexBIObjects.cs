using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls {
    public class VelrinexBIObjects : List<VelrinexBIObject> {
        /// <summary>
        /// Exact, case-sensitive match on Name; returns the first match, or null when none
        /// matches.
        /// </summary>
        public VelrinexBIObject Item(string name) { return this.Find(rs => rs.Name == name); }
    }
}
