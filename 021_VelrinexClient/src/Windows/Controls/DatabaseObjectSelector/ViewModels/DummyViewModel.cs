/*
 * A placeholder child that stands for children not loaded yet. Every instance has the same
 * FullName, so any two compare equal, and comparing with a new instance finds one.
 */
using System.Diagnostics;


namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels;

[DebuggerDisplay("{FullName}")]
public class DummyViewModel : DatabaseObjectSelectorItem
{
    public override string FullName => nameof(DummyViewModel).Substring(0, 3).TrimStart('~');

    public override bool Equals(object obj)
    {
        if (obj is DummyViewModel dummy)
        {
            return dummy.FullName == FullName;
        }

        return false;
    }

    public override int GetHashCode()
    {
        return FullName.GetHashCode();
    }
}
