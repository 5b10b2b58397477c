/*
 * Holds one domain user paired with one Velrinex user, a flag for whether the pair needs
 * resolving, and the chosen resolution.
 */
using Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping.ViewModels;

namespace Velrinex.Client.Windows.Controls.Version_2.ServerSettings.UserMapping
{
    public class DuplicateCheckResultItem
    {
        /// <summary>
        /// Nullable, so an item can exist with no resolution chosen.
        /// </summary>
        public DuplicateResolutions? Resolution { get; set; }
        public DomainUserViewModel AdUser { get; set; }
        public VelrinexUser VelrinexUser { get; set; }

        public bool NeedsResolution { get; set; }
    }
}
