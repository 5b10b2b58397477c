/*
 * Gives the tree list each item's children: a DatabaseObjectViewModel returns its Children, and
 * any other item returns null and so gets no children.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels;
using System.Collections;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.Selectors
{
    public class ObjectViewModelTreeViewSelector : IChildNodesSelector
    {
        public IEnumerable SelectChildren(object item)
        {
            var viewModel = item as DatabaseObjectViewModel;

            if (viewModel == null)
                return null;

            return viewModel.Children;
        }

    }
}
