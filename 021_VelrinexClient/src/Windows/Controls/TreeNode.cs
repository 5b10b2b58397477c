/*
 * Base for checkable, expandable tree nodes whose check state spreads both ways: setting IsChecked
 * pushes a definite value down to all children and makes the parent recompute its state from its
 * children. Initialize must run on the root after Children is filled, because it sets the parent
 * links that upward updates depend on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Velrinex.Client.Windows.ControlsV2.Annotations;

namespace Velrinex.Client.Windows.Controls
{
    // tree node base class with child supporting
    public abstract class TreeNode : INotifyPropertyChanged
	{
        /// <summary>
        /// Null means the children disagree; a new node starts unchecked.
        /// </summary>
        private bool? _isChecked = false;
        private TreeNode _parent;
        private bool _isExpanded;
        private int _level;
        private object _tag;
        private string _caption;
        private string _shortName;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// children of the node.
        /// </summary>
        public abstract List<TreeNode> Children { get; set; }

        public bool? IsChecked
        {
            get => _isChecked;
            set => SetIsChecked(value, true, true);
        }

        public int Level
        {
            get => _level;
            set
            {
                _level = value;
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (value == _isExpanded)
                    return;

                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        public virtual bool HasChildren => Children.Count > 0;

        public virtual Visibility CheckBoxVisibility
        {
            get
            {
                // A node with children hides its own check box.
                if (Children.Count > 0) return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

		[NotNull]
		public virtual string Name
		{
	        // The setter only rejects null and stores nothing, so Name always reads ToString().
	        get => ToString();
	        set
	        {
				if (value == null)
		            throw new ArgumentNullException(nameof(value));
	        }
		}

        public object Tag
        {
            get => _tag;
	        set => _tag = value;
        }

	    public virtual string Caption
		{
	        get => _caption;
	        set => _caption = value;
		}

        public virtual string ShortName
        {
            get => _shortName;
            set => _shortName = value;
        }

        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // Returning on an unchanged value ends the upward chain of parent recomputations.
            if (value == _isChecked)
                return;

            _isChecked = value;

            // Null is never pushed down, so a mixed parent leaves its children's values as they
            // are.
            if (updateChildren && _isChecked.HasValue)
                Children.ForEach(c => c.SetIsChecked(_isChecked, true, false));

            if (updateParent)
                _parent?.VerifyCheckState();

            OnPropertyChanged("IsChecked");
        }

        private void VerifyCheckState()
        {
            // Example: children true, true, false give true, then null at the third, and the loop
            // stops; no children give null.
            bool? state = null;
            for (int i = 0; i < Children.Count; ++i)
            {
                bool? current = Children[i].IsChecked;
                if (i == 0)
                    state = current;
                else if (state != current)
                {
                    state = null;
                    break;
                }
            }

            // Passing false for children keeps a mixed result from overwriting them; passing true
            // carries the change further up.
            SetIsChecked(state, false, true);
        }


        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler == null)
                return;
            handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void UpdateChildren()
        {
			OnPropertyChanged("Children");
        }


        /// <summary>
        /// Without this call, checking a child never reaches its parent.
        /// </summary>
        public void Initialize()
        {
            foreach (TreeNode child in Children)
            {
                child._parent = this;
                child.Initialize();
            }
        }
    }
}
