/*
 * A list-box entry that sorts and displays by Title but is equal and hashed by Guid, so two
 * entries with one Guid and different titles count as equal yet sort apart.
 */
using System;

namespace Velrinex.Client.Common.Lua.UserInterface;

public class ListBoxItem : IComparable
{
    private string _guid;
    private string _title;

    public string Guid
    {
        get => _guid;
        set => _guid = value;
    }

    public string Title
    {
        get => _title;
        set => _title = value;
    }

    #region IComparable

    public int CompareTo(object? obj)
    {
        // Strings and ListBoxItem titles are compared; any other object returns 0 as if equal.
        var other = obj is ListBoxItem item ? $"{item.Title}" : obj as string;
        if (other == null)
        {
            return 0;
        }

        // Interpolation turns a null Title into "", so the comparison never sees null on this
        // side.
        return string.Compare($"{Title}", other, StringComparison.Ordinal);
    }

    public override string ToString()
    {
        return $"{Title}";
    }

    public override bool Equals(object? obj)
    {
        if (obj is ListBoxItem other)
        {
            // Interpolation makes a null Guid equal to an empty one.
            return $"{other.Guid}" == $"{Guid}";
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Hashes the same interpolated Guid string that Equals compares, so equal entries hash
        // alike.
        return HashCode.Combine($"{Guid}");
    }

    #endregion
}
