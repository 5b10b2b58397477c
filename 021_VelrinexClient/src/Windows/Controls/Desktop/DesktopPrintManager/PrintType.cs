namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    /// <summary>
    /// What a print request should do with a document, from printing and previewing to email and
    /// file export.
    /// </summary>
    public enum PrintType
    {
        /// <summary>
        /// Print a document to a printer. This is the default value.
        /// </summary>
        Print, 

        /// <summary>
        /// Preview a document. 
        /// </summary>
        Preview, 

        /// <summary>
        /// Design a document to make it look fine or to edit a template.
        /// </summary>
        Design, 

        /// <summary>
        /// Send a document as email attachment.
        /// </summary>
        EMail,

        /// <summary>
        /// Has no description, unlike its neighbours.
        /// </summary>
        Delete,

        /// <summary>
        /// Always export a document as a new TIFF file.
        /// (Even if Print or Preview is choosen, e.g.)
        /// </summary>
        EMailTIFF,

        /// <summary>
        /// Always export a document as a new PDF file.
        /// (Even if Print or Preview is choosen, e.g.)
        /// </summary>
        PDF,

        /// <summary>
        /// Export the document to a Excel file regardless of the selection fields.
        /// Is currently only supported for the grids and detail forms.
        /// </summary>
        Export
    }
}
