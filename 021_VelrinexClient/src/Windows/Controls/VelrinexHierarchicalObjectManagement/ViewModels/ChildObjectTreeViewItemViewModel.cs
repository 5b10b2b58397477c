/*
 * Tree node view model for a child object that sits under a record node, holding text values:
 * names, caption, description, and a parent field name and GUID. Most setters raise
 * PropertyChanged only when the new value differs from the stored one. Clone builds a new item
 * under the same parent with the same state.
 */
using Velrinex.Client.Controls.Dashboard.Extensions;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels
{
    public class ChildObjectTreeViewItemViewModel : TreeViewItemViewModel
    {
        #region Fields

        private string _dbOName;
        private string _name;
        private string _caption;
        private string _parentFieldName;
        private string _parentGuid;

        #endregion

        #region Propeties

        public string Name { get { return this._name; } set { if (this._name != value) { this._name = value; this.OnPropertyChanged(nameof(this.Name)); } } }
        public string Caption { get { return this._caption; } set { if (this._caption != value) { this._caption = value; this.OnPropertyChanged(nameof(this.Caption)); } } }
        public string ParentFieldName { get { return this._parentFieldName; } set { if (this._parentFieldName != value) { this._parentFieldName = value; this.OnPropertyChanged(nameof(this.ParentFieldName)); } } }

        public string ParentGuid { get { return this._parentGuid; } set { if (this._parentGuid != value) { this._parentGuid = value; this.OnPropertyChanged(nameof(this.ParentGuid)); } } }
        /// <summary>
        /// Unlike the properties above, DatabaseObjectName and Description raise no change
        /// notification, so a bound view will not refresh when they are reassigned.
        /// </summary>
        public string DatabaseObjectName { get { return this._dbOName; } set { this._dbOName = value; } }

        /// <summary>
        /// The child object's description (its singular caption).
        /// </summary>
        public string Description { get; set; }

        #endregion

        #region Ctor

        /// <summary>
        /// The parent must be a record node; lazyLoad is passed on to the base item unchanged.
        /// </summary>
        public ChildObjectTreeViewItemViewModel(RecordTreeViewItemViewModel parent, bool lazyLoad) : base(parent, lazyLoad)
        {

        }

        #endregion

        #region Public

        public override object Clone()
        {
            // The copy reuses this item's Parent, cast back to RecordTreeViewItemViewModel, and
            // copies expansion and selection state along with every text property.
            ChildObjectTreeViewItemViewModel TreeViewItem = new ChildObjectTreeViewItemViewModel((RecordTreeViewItemViewModel)this.Parent, this.LazyLoad)
            {
                DatabaseObjectName = this.DatabaseObjectName,
                Name = this.Name,
                IsExpanded = this.IsExpanded,
                IsSelected = this.IsSelected,
                Caption = this.Caption,
                ParentFieldName = this.ParentFieldName,
                ParentGuid = this.ParentGuid,
                Description = this.Description,
            };

            // Children are passed to AddRange as they are; Clone itself does not clone them.
            TreeViewItem.Children.AddRange(this.Children);

            return TreeViewItem;
        }

        #endregion
    }
}
