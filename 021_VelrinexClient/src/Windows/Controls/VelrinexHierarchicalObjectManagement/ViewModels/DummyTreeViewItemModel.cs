/*
 * Tree item with no state of its own; Clone returns this same instance, not a copy.
 */
namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels
{
    public class DummyTreeViewItemModel : TreeViewItemViewModel
    {
        public override object Clone()
        {
            return this;
        }
    }
}
