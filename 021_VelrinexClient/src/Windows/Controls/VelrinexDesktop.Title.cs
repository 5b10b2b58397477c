namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop
    {
        /// <summary>
        /// Gives the desktop's tab the title of what it shows (ShowElementAsync): the title of a
        /// hierarchical list or detail view, else the caption of the shown record, list or calendar.
        /// Content without a title leaves the tab's caption as it is.
        /// </summary>
        private void UpdateTitle()
        {
            string title = GetActiveTitle() ?? GetTabHeaderCaption();
            if (title != null && DocumentPanel != null)
                DocumentPanel.Caption = title;
        }
    }
}
