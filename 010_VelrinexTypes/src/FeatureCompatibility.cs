namespace Velrinex.Types
{
    /// <summary>
    /// FeatureManager is only set when CompatibilityMode is Compatible; otherwise it stays null.
    /// </summary>
    public class FeatureCompatibility
    {
        /// <summary>
        /// Indicate if the client and server scan exchange messages.
        /// </summary>
        public ClientServerFeatureCompatibility CompatibilityMode { get; set; }

        /// <summary>
        /// The feature manager, which features should be turned on.
        /// </summary>
        public FeatureManager FeatureManager { get; set; }
    }
}
