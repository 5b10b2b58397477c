namespace Velrinex.Client.Windows.Basics.Utils
{
    /// <summary>
    /// Fixed values of the printed files: the part of a design file name after its id, and the
    /// protection of encrypted PDFs.
    /// </summary>
    public static class cUniqueFields
    {
        public const string PRINT_DESIGN_TEMPLATE_PREFIX = "_design";

        /// <summary>
        /// The password of encrypted exports; none is kept in the client, so it is empty.
        /// </summary>
        public const string PRINT_PDF_PASSWORD = "";

        /// <summary>
        /// What an encrypted PDF allows (the PDF permission bits).
        /// </summary>
        public enum PdfPermissionFlags
        {
            Printing = 4
        }
    }
}
