/*
 * Holds the three ABC category GUIDs as constants. The static constructor also builds a list of
 * cBAS_ABCCategory objects that pairs each GUID with its letter code and German description.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cBAS_ABCCategories
    {
        #region Datenfelder

        private static readonly List<cBAS_ABCCategory> _items;

        /// <summary>
        /// Returns the same mutable list every time, so items a caller adds or removes are seen by
        /// every other caller.
        /// </summary>
        public static List<cBAS_ABCCategory> Items => _items;

        public const string A = "a1706302-66a1-4d31-b4e8-4fdc4ab8e696";

        public const string B = "b0ed5ace-dc40-423a-b9dc-1093b78c0106";

        public const string C = "4e566668-95c5-41c0-ba21-101c8567686b";

        #endregion

        #region Konstruktor

        static cBAS_ABCCategories()
        {
            // The GUID literals repeat the constants A, B and C and must be kept in step with
            // them.
            _items = new List<cBAS_ABCCategory>()
            {
                new cBAS_ABCCategory("a1706302-66a1-4d31-b4e8-4fdc4ab8e696", "A", "Hohe Schwankungen"),
                new cBAS_ABCCategory("b0ed5ace-dc40-423a-b9dc-1093b78c0106", "B", "Mittlere Schwankungen"),
                new cBAS_ABCCategory("4e566668-95c5-41c0-ba21-101c8567686b", "C", "Geringe Schwankungen")
            };
        }

        #endregion
    }
}
