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
			// Variables match only on the dashboard variable prefix followed by Name; actualPath is ignored,
			// so a variable is matched the same way at any depth.
			if (predefinedFields.Contains(DatabaseObjectSelector.DashboardVariablePrefix + Name))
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
