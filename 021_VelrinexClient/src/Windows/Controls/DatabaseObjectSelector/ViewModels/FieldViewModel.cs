/*
 * A leaf field that checks itself when its dotted path is in the predefined list. It then adds
 * itself to the shared selection and reports true, so its parents expand.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;


namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels;

[DebuggerDisplay("{FullName}")]
public class FieldViewModel : DatabaseObjectSelectorItem
{
    public override bool SetPredefinedFields(IEnumerable<string> predefinedFields, string actualPath, ObservableCollection<DatabaseObjectSelectorItem> selectedFields)
    {
        // An empty actualPath means a top-level field, so only Name is compared.
        if (predefinedFields.Contains(actualPath == string.Empty ? Name : $"{actualPath}.{Name}"))
        {
            ExpandedChanged();
            _isExpanded = true;
            OnPropertyChanged(nameof(IsExpanded));
            IsChecked = true;
            // A field that has already been added is not added again.
            if (!selectedFields.Contains(this))
            {
                selectedFields.Add(this);
            }
            return true;
        }

        return false;
    }
}
