using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels
{
    public class VariableViewModel : DatabaseObjectSelectorItem
    {
        #region Methods

        public override bool SetPredefinedFields(IEnumerable<string> predefinedFields, string actualPath, ObservableCollection<DatabaseObjectSelectorItem> selectedFields)
        {
			// Variables match only on VARIABLE_REFERENCE followed by Name; actualPath is ignored,
			// so a variable is matched the same way at any depth.
			if (predefinedFields.Contains(Velrinex.Types.Query.Feature.Constants.VARIABLE_REFERENCE + Name))
			{
				Type = BasicItemType.LinkedField;
				_isExpanded = true;

                LoadingItemsState = LoadingItemsState.Processed;

				IsChecked = true;
				return true;
			}

			return false;
        }

        #endregion

    }
}
