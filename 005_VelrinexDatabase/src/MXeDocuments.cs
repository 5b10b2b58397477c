namespace Velrinex.Definitions.Tables
{
    /// <summary>
    /// Field names of the document table, as far as this part reads them.
    /// </summary>
    public static class MXeDocuments
    {
        /// <summary>
        /// The document content field.
        /// </summary>
        public const string FLD_INHALT = "INHALT";
    }
}

// The views' definitions are imported beside the tables' but none is read here.
namespace Velrinex.Definitions.Views
{
}
