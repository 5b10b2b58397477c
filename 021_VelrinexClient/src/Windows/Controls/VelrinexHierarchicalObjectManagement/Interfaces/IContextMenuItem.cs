namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces
{
    /// <summary>
    /// A context menu entry of a tree node; Callback runs when the entry is chosen.
    /// </summary>
    public interface IContextMenuItem
    {
        /// <summary>
        /// Gets or sets text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// TreeViewItemViewModel.
        /// </summary>
        ITreeViewItemViewModel TreeViewItem { get; }

        /// <summary>
        /// ToString mehtod.
        /// </summary>
        /// <returns>string.</returns>
        string ToString();

        /// <summary>
        /// Callback.
        /// </summary>
        void Callback();
    }
}
