/*
 * Tells whether the caret lies in the final laid-out row of a rich-edit control by visiting only
 * the last page of its document layout and testing each row's range against the caret position.
 */
namespace Velrinex.Client.Windows.Controls.DefaultControls.RTFEditor
{
    #region USING_DIRECTIVES

    using DevExpress.Xpf.RichEdit;
    using DevExpress.XtraRichEdit.API.Layout;

    #endregion USING_DIRECTIVES

    public partial class LastLineDetector : LayoutVisitor
    {
        protected override void VisitRow(LayoutRow row)
        {
            // Each row overwrites the flag, so the result reflects only the row visited last.
            this.IsLastLine = row.Range.Contains(this.textEndCaretPosition);
            base.VisitRow(row);
        }

        public bool IsLastLine { get; private set; }

        public static bool IsCaretInLastLine(RichEditControl richEditCOntrol)
        {
            var pageCount = richEditCOntrol.DocumentLayout.GetPageCount();

            var pageRect = richEditCOntrol.DocumentLayout.GetPage(pageCount - 1);

            var visitor = new LastLineDetector(richEditCOntrol.Document.CaretPosition.ToInt());
            visitor.Visit(pageRect);

            return visitor.IsLastLine;
        }

        private int textEndCaretPosition = 0;
    }
}
