using Velrinex.Client.Common.Models;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels
{
    /// <summary>
    /// Base model for one node of the selection tree; subclasses react to check and expand changes
    /// through the hooks.
    /// </summary>
    public abstract class DatabaseObjectSelectorItem : ModelBase
    {
        /// <summary>
        /// For example, Caption "Orders" and Name "ORD" give "Orders [ORD]".
        /// </summary>
        public virtual string FullName => $"{Caption} [{Name}]";

        /// <summary>
        /// Caption, Name, Path and Level raise no change notification, so set them before the item
        /// is bound.
        /// </summary>
        public string Caption
        {
            get => _caption; 
            set
            {
                _caption = value;
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
            }
        }
        public string Path
        {
            get => _path;
            set
            {
                _path = value;
            }
        }
        /// <summary>
        /// There is no equality check, so assigning the same value still notifies and runs
        /// CheckedChanged.
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                OnPropertyChanged();
                // Runs after the notification, so the hook sees the new value already published.
                CheckedChanged();
            }
        }
        protected bool _isChecked;
        public int Level
        {
            get => _level; 
            set
            {
                _level = value;
            }
        }
        


        protected bool _isExpanded;

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                OnPropertyChanged();
                ExpandedChanged();
            }
        }

        /// <summary>
        /// The kind of node; a preset linked field or variable is marked LinkedField.
        /// </summary>
        public BasicItemType Type { get; set; }

        /// <summary>
        /// How far the node's children are loaded; Processed once they are.
        /// </summary>
        public LoadingItemsState LoadingItemsState { get; set; }

        /// <summary>
        /// False for a preset field, which cannot be unchecked.
        /// </summary>
        public bool IsSelectable { get; set; } = true;

        protected virtual void ExpandedChanged()
        {
        }

        protected virtual void CheckedChanged()
        {
        }

        /// <summary>
        /// The base item matches nothing and returns false; subclasses override this to mark
        /// predefined fields.
        /// </summary>
        public virtual bool SetPredefinedFields(IEnumerable<string> predefinedFields, string actualPath, ObservableCollection<DatabaseObjectSelectorItem> selectedFields)
        {
            return false;
        }

        protected DatabaseObjectSelectorItem()
        {
        }

        private string _caption;
        private string _name;
        private string _path;
        private int _level;
    }

    /// <summary>
    /// The kind of a node of the selection tree.
    /// </summary>
    public enum BasicItemType
    {
        Item,
        LinkedField
    }

    /// <summary>
    /// How far the children of a node of the selection tree are loaded.
    /// </summary>
    public enum LoadingItemsState
    {
        NotLoaded,
        Processed
    }
}
