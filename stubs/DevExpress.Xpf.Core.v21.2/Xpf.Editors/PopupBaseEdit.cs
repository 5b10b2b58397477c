// Stand-in for the WPF control suite's editor with a popup (see DevExpress.Xpf.Core.v21.2.csproj):
// a text editor; the stand-in opens no popup.
namespace DevExpress.Xpf.Editors
{
    public class PopupBaseEdit : TextEdit
    {
        /// <summary>Whether the editor's popup size is applied to the popup.</summary>
        protected virtual bool ShouldApplyPopupSize => true;
    }
}
