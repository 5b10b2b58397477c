/*
 * Lazily builds one ResourceManager over this assembly's resources named
 * Velrinex.Client.Windows.Helpers.Properties.Resources; the first read of ResourceManager creates
 * it and later reads reuse it.
 */
namespace Velrinex.Client.Windows.Helpers.Properties
{
    /// <summary>
    /// The part's resources: the vector icon geometries, looked up by name.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Null until ResourceManager is first read, then holds the cached manager.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Velrinex.Client.Windows.Helpers.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
