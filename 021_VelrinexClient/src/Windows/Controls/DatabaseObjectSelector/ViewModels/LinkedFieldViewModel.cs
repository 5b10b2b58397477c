/*
 * Applies a set of predefined path strings to a linked field and the items under it, checking them
 * and collecting them into selectedFields. The method returns true when this field or any
 * descendant was selected, so parents can tell whether their subtree matched.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels
{
    public class LinkedFieldViewModel : DatabaseObjectViewModel
    {
        #region Fields

        private string fieldName;

        #endregion

		#region Properties

		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		public string FullName
		{
			get { return $"{Caption} ({FieldName})"; }
		}

		#endregion

        #region Methods

        public override bool SetPredefinedFields(IEnumerable<string> predefinedFields, string actualPath, ObservableCollection<DatabaseObjectSelectorItem> selectedFields)
        {
			// If no field lies below this linked field => return
            if (!predefinedFields.Any(pf => pf.StartsWith(actualPath == string.Empty ? FieldName : actualPath + Velrinex.API.NODE_SEPARATOR + FieldName)))
                return false;

            var anyContains = false;

			// Set LinkedField Item
			if (predefinedFields.Contains(Path))
			{
				// The backing field is written and the change raised by hand, leaving the item
				// checked and no longer selectable.
				_isChecked = IsSelectable = true;
				OnPropertyChanged(nameof(IsChecked));
                IsSelectable = false;

				// Guards against adding the same item twice when this runs again.
				if (!selectedFields.Contains(this))
					selectedFields.Add(this);

				anyContains = true;
			}

			// Set Linked Item
            if (predefinedFields.Any(pf => pf.StartsWith(Path + Velrinex.API.NODE_SEPARATOR)))
			{
				Type = BasicItemType.LinkedField;
				_isExpanded = true;

                // Children are walked at once, with no lazy load.
                LoadingItemsState = LoadingItemsState.Processed;

                foreach (DatabaseObjectSelectorItem item in Children)
                {
                    // Pass the path relative to the linked object
                    if (item.SetPredefinedFields(predefinedFields,
                        actualPath == string.Empty ? FieldName : actualPath + Velrinex.API.NODE_SEPARATOR + FieldName,
                        selectedFields))
                        anyContains = true;
                }
			}

			// True if this field or any child was selected.
			return anyContains;
        }

        #endregion

    }
}
