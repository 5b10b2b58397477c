namespace Velrinex.Client.Windows.Basics.Printing
{
    using Velrinex.Database;
    using System.Collections.Generic;

    /// <summary>
    /// Designs for Print 
    /// </summary>
    public partial class VelrinexListLabelStoredDesign : StoredDesign
    {
        /// <summary>
        /// Gets or sets stored design since we don't want to depend on listlabel for this class.
        /// </summary>
        public byte[] ll { get; set; }

        // only save this to design 
        // not in bytearray

        // only save this to design 
        // not in bytearray

        /// <summary>
        /// Gets or sets the used filter in Labels. used in VelrinexMailMerge
        /// </summary>
        public cFilter Filter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Print Union.
        /// </summary>
        public bool PrintUnion { get; set; }
    }
}
