/*
 * Identifiers for desktop commands and toggles, covering record editing, check-in and check-out,
 * email, attachments, printing, export, pinning, layouts, grouping and filtering. No explicit
 * values are given, so each member's number follows declaration order, and inserting a member
 * shifts the numbers of all later ones.
 */
namespace Velrinex.Client.Windows.Controls.Desktop.Helpers
{
    public enum DesktopVisualType
    {
        AddNew,
        Edit,
        Delete,
        
        AttachObject,

        CheckOut,
        CheckIn,
        CancelDocumentEdit,

        History,

        NewEmail,
        SendEmail,
        SendDocumentAsEmail,

        AttachFile,
        AttachDocument,

        SelectAll,

        CopyToClipboard,

        ExportExcel,

        Preview,
        Print,
        PrintDesign,

        Pin,

        Actions,

        OpenSelectDesign,
        LayoutControlVariables,

        Groupable,
        Filterable,
    }
}
