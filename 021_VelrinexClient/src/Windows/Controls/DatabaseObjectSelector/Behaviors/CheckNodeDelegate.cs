using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Utils;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.Behaviors
{
    /// <summary>
    /// Returns whether a tree node matches the given filter string.
    /// </summary>
    public delegate bool CheckNodeDelegate(TreeListNode node, string filterString);
}
