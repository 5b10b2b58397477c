using System.Windows;

namespace Velrinex.Forms
{
    /// <summary>
    /// Gives the forms the resources of the main content (the running application): styles and
    /// templates by their key.
    /// </summary>
    public class VelrinexMandantFactory
    {
        private static VelrinexMandantFactory _mainContentFactory;

        public static VelrinexMandantFactory GetMainContentFactory()
        {
            return _mainContentFactory ??= new VelrinexMandantFactory();
        }

        /// <summary>
        /// The resource with the given key, or null when there is none.
        /// </summary>
        public object FindResourceByID(string id)
        {
            return Application.Current?.TryFindResource(id);
        }
    }
}
