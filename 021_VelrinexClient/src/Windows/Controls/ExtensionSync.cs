namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The fields of a document record that DocumentManagement reads and writes.
    /// </summary>
    public static class ExtensionSync
    {
        /// <summary>
        /// The field that holds the document's bytes.
        /// </summary>
        public const string FieldName = "Document";

        public const string FileName = "FileName";

        public const string Extension = "Extension";
    }
}
