using System.Windows;

namespace Velrinex.Client.Common.Lua.UserInterface;

/// <summary>
/// Functions for enum <see cref="LuaVisibility"/>.
/// </summary>
public static class LuaVisibilityExtensions
{
    /// <summary>
    /// Convert the given <paramref name="visibility"/> into an instance of <see cref="System.Windows.Visibility"/>.
    /// </summary>
    /// <param name="visibility">The <see cref="LuaVisibility"/> that shall be converted.</param>
    /// <returns>A <see cref="Visibility"/> instance representing the given <see cref="LuaVisibility"/> instance.</returns>
    public static Visibility ToVisibility(this LuaVisibility visibility)
    {
        // The mapping is one-to-one for the three named members. Any other value, such as an
        // integer cast from a script, falls back to Visible instead of throwing.
        switch (visibility)
        {
            case LuaVisibility.Visible:
                return Visibility.Visible;
            case LuaVisibility.Hidden:
                return Visibility.Hidden;
            case LuaVisibility.Collapsed:
                return Visibility.Collapsed;
            default:
                return Visibility.Visible;
        }
    }
}
