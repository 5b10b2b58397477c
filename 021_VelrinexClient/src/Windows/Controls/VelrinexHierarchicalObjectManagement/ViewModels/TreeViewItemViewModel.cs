/*
 * Base view model for a tree node that can load its children lazily. A lazy node starts with one
 * shared placeholder child so it shows as expandable. Expanding it swaps the placeholder for
 * children loaded in the background, and also expands each ancestor.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels
{
    public abstract class TreeViewItemViewModel : ModelBase, ITreeViewItemViewModel, ICloneable
    {
        private readonly bool                                      lazyLoadChildren;
        private readonly ObservableCollection<TreeViewItemViewModel> children;
        private readonly RecordTreeViewItemViewModel                 parent;
        /// <summary>
        /// One static instance is shared by all nodes, and HasDummyChild tests by reference, so
        /// only this object counts as the placeholder.
        /// </summary>
        private static readonly  TreeViewItemViewModel               DummyTreeViewItemModel = new DummyTreeViewItemModel();

        private bool isExpanded;
        private bool isSelected;
        public abstract object Clone();

        public bool                                      LazyLoad        => this.lazyLoadChildren;
        public ObservableCollection<TreeViewItemViewModel> Children        => children;
        /// <summary>
        /// True only when the sole child is the placeholder, so a lazy node whose load returned
        /// nothing has zero children and gives false.
        /// </summary>
        public bool                                      HasDummyChild    => children.Count == 1 && children[0] == DummyTreeViewItemModel;

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                if (value != isExpanded)
                {
                    isExpanded = value;
                    this.OnPropertyChanged(nameof(IsExpanded));
                }

                // Runs on every set to true, even when the value is unchanged, and recurses up
                // through each parent's setter to the root.
                if (isExpanded && Parent != null) this.Parent.IsExpanded = true;

                if (!isExpanded) return;
                if (!this.HasDummyChild) return;

                // Because the placeholder is removed before the load starts, a second expand
                // during loading sees no placeholder and starts no second load.
                children.Remove(DummyTreeViewItemModel);
                // Not awaited, so the setter returns at once and load errors are handled inside
                // LoadChildrenOnExpand.
                _ = this.LoadChildrenOnExpand();
            }
        }

        private async Task LoadChildrenOnExpand()
        {
            try
            {
                await this.LoadChildren();
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Error when loading the children of a tree view item.");
                // A failed load puts the placeholder back, so expanding the node again retries it.
                children.Clear();
                children.Add(DummyTreeViewItemModel);
                // Setting false returns before the placeholder check, so this collapse starts no
                // new load.
                this.IsExpanded = false;
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (value == isSelected) return;

                isSelected = value;
                this.OnPropertyChanged(nameof(IsSelected));
            }
        }

        public RecordTreeViewItemViewModel Parent => parent;

        protected TreeViewItemViewModel(
            RecordTreeViewItemViewModel parent,
            bool lazyLoadChildren)
        {
            this.lazyLoadChildren = lazyLoadChildren;
            this.parent           = parent;

            this.children = new ObservableCollection<TreeViewItemViewModel>();
            if(lazyLoadChildren)
                this.children.Add(DummyTreeViewItemModel);
        }

        protected TreeViewItemViewModel() {}


        public virtual async Task RefreshChildren()
        {
            // Clearing also drops the placeholder, and failures from LoadChildren reach the caller
            // unlogged.
            this.Children.Clear();
            await this.LoadChildren();
        }

        /// <summary>
        /// Loads nothing by default; overrides fill Children.
        /// </summary>
        protected virtual Task LoadChildren()
        {
            return Task.CompletedTask;
        }

        public virtual System.Collections.Generic.IEnumerable<IContextMenuItem> GetContextMenuItems()
        {
            return null;
        }
    }
}
