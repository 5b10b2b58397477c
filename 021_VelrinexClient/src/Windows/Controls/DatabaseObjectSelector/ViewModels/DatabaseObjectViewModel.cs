/*
 * A tree node for a database object that loads its children only when first expanded and can push
 * its check state down to them. A DummyViewModel placeholder is added at construction and swapped
 * for real items on the first expansion. A check change is passed to all children, recursing
 * through groups. SetPredefinedFields walks the tree with dotted paths to check and expand the
 * nodes named in a list of field paths.
 */
using Velrinex.Client.Windows.Helpers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using ActiproSoftware.Windows.Extensions;
using Velrinex.Client.Common.Utils;


namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels;

[DebuggerDisplay("{FullName}")]
public class DatabaseObjectViewModel : DatabaseObjectSelectorItem
{
    private bool manualExpand;
    private string guid;
    private readonly ObservableCollection<DatabaseObjectSelectorItem> _children;

    public override string FullName => Path;

    public bool ManualExpand
    {
        get => manualExpand;
        set { manualExpand = value; }
    }

    public string GUID
    {
        get => guid;
        set { guid = value; }
    }

    public ObservableCollection<DatabaseObjectSelectorItem> Children => _children;

    /// <summary>
    /// Set while a parent passes its check state down to this node, so that this node's own
    /// CheckedChanged does not pass it on a second time.
    /// </summary>
    public bool IsChildGroupViewModel { get; set; }

    public DatabaseObjectViewModel()
    {
        // The placeholder keeps the node expandable before any real children are known.
        _children = new ObservableCollection<DatabaseObjectSelectorItem> { new DummyViewModel() };
    }

    protected override void ExpandedChanged()
    {
        // Loading happens only while a DummyViewModel is still the first child; once it is
        // removed, later calls do nothing.
        if (_children != null && _children.Count > 0 && _children[0].Equals(new DummyViewModel()))
        {
            // Children are requested one level deeper than this node, under this node's Path.
            var standardTasks = DatabaseObjectSelector.GetDatabaseItemsAsync(Name, Level + 1, Path, null).ResultOnUi();
            _children.AddRange(standardTasks);

            // AddRange appends, so the placeholder is still at index 0 and this removes only it.
            _children.RemoveAt(0);
        }
    }

    protected override void CheckedChanged()
    {
        ChangeChildrenIsChecked(this);
    }

    protected void ChangeChildrenIsChecked(DatabaseObjectViewModel parent)
    {
        if (IsChildGroupViewModel)
        {
            return;
        }

        // Expanding first lets a node that has not been loaded get its real children before they
        // are checked.
        if (!IsExpanded)
        {
            IsExpanded = true;
        }

        foreach (var child in parent.Children)
        {
            if (child is DatabaseObjectViewModel childViewModel)
            {
                // The flag stays set only while the child is updated, and is cleared afterwards.
                childViewModel.IsChildGroupViewModel = true;
                childViewModel.IsChecked = IsChecked;
                if (childViewModel is GroupViewModel groupViewModel)
                {
                    // This recursion runs on this node, so a group's children take this node's
                    // IsChecked value.
                    ChangeChildrenIsChecked(groupViewModel);
                }
                childViewModel.IsChildGroupViewModel = false;
            }
            else
            {
                // Other items, including the placeholder, just take the value.
                child.IsChecked = IsChecked;
            }
        }
    }

    public override bool SetPredefinedFields(IEnumerable<string> predefinedFields, string actualPath, ObservableCollection<DatabaseObjectSelectorItem> selectedFields)
    {
        // A node matches if a path equals its own or starts with it plus a dot: with actualPath
        // "Orders" and Name "Customer", "Orders.Customer.Id" matches but "Orders.CustomerId" does
        // not.
        if (!predefinedFields.Any(pf => pf == (string.IsNullOrEmpty(actualPath) ? Name : $"{actualPath}.{Name}")
            || pf.StartsWith(string.IsNullOrEmpty(actualPath) ? $"{Name}." : $"{actualPath}.{Name}.")))
        {
            return false;
        }

        var isAnyChildItemChecked = false;

        ExpandedChanged();
        // The field is set directly and the change raised by hand, not through the IsExpanded
        // setter.
        _isExpanded = true;
        OnPropertyChanged(nameof(IsExpanded));

        foreach (var child in _children)
        {
            if (child.SetPredefinedFields(predefinedFields, actualPath == string.Empty ? Name : $"{actualPath}.{Name}", selectedFields))
            {
                // The placeholder is already gone after the call above, so this call loads
                // nothing.
                ExpandedChanged();
                _isExpanded = isAnyChildItemChecked = true;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        // A matching node whose children match nothing stays expanded but still reports false.
        return isAnyChildItemChecked;
    }
}
