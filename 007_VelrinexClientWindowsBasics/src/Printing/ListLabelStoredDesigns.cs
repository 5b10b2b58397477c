/*
 * Keeps one shared collection of stored designs, created by the static constructor and reachable
 * only through the read-only StoredDesigns property.
 */
namespace Velrinex.Client.Windows.Basics.Printing
{
    public abstract class ListLabelStoredDesigns
    {
        #region Static Stored Designs
        /// <summary>
        /// Being readonly, the field always points at the same list, but callers may still add or
        /// remove designs in it.
        /// </summary>
        private readonly static VelrinexListLabelStoredDesigns _storedDesigns;
        public static VelrinexListLabelStoredDesigns StoredDesigns
        {
            get
            {
                return _storedDesigns;
            }
        }

        static ListLabelStoredDesigns()
        {
            _storedDesigns = new VelrinexListLabelStoredDesigns();
        }
        #endregion Static Stored Designs
    }
}
