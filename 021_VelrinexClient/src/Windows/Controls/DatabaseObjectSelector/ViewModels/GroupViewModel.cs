/*
 * A grouping node whose FullName is fixed at construction. Equality and hashing follow that name,
 * so two groups with the same FullName are equal. Its children are never loaded on expansion. When
 * predefined fields are applied, it passes the parent's path through unchanged, so a group adds no
 * segment to the dotted path.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;


namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels;

[DebuggerDisplay("{FullName}")]
public class GroupViewModel : DatabaseObjectViewModel
{
    private readonly string _fullName;

    public override string FullName => _fullName;

    public GroupViewModel(string fullName)
    {
        _fullName = fullName;
    }

    /// <summary>
    /// Expanding a group loads nothing, so the placeholder is never replaced here.
    /// </summary>
    protected override void ExpandedChanged()
    {
    }

    public override bool Equals(object obj)
    {
        if (obj is GroupViewModel groupViewModel)
        {
            return groupViewModel.FullName == FullName;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return FullName.GetHashCode();
    }

    /// <summary>
    /// There is no path check of its own, because a group's children are matched against the
    /// parent's path.
    /// </summary>
    public override bool SetPredefinedFields(IEnumerable<string> predefinedFields, string actualPath, ObservableCollection<DatabaseObjectSelectorItem> selectedFields)
    {
        var isAnyChildItemChecked = false;
        foreach (var child in Children)
        {
            if (child.SetPredefinedFields(predefinedFields, actualPath, selectedFields))
            {
                ExpandedChanged();
                _isExpanded = isAnyChildItemChecked = true;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }
        // Returns true if any child matched, and this group is then expanded.
        return isAnyChildItemChecked;
    }
}
