/*
 * Predicate deciding whether a DevExpress TreeListNode matches a filter string.
 */
using DevExpress.Xpf.Grid;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.Behaviors
{
    public delegate bool CheckNodeDelegate(TreeListNode node, string filterString);
}
