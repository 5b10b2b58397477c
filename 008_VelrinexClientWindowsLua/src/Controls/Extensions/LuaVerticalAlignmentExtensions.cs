using System;
using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Lua.Controls.Extensions
{
    public static class LuaVerticalAlignmentExtensions
    {
        /// <summary>
        /// Maps each script alignment to the WPF alignment of the same name, as the horizontal
        /// alignments are mapped (LuaHorizontalAlignmentExtensions.ToHorizontalAlignment).
        /// </summary>
        public static System.Windows.VerticalAlignment ToVerticalAlignment(this LuaVerticalAlignment alignment)
        {
            switch (alignment)
            {
                case LuaVerticalAlignment.Top:
                    return System.Windows.VerticalAlignment.Top;

                case LuaVerticalAlignment.Center:
                    return System.Windows.VerticalAlignment.Center;

                case LuaVerticalAlignment.Bottom:
                    return System.Windows.VerticalAlignment.Bottom;
            }

            throw new ArgumentOutOfRangeException(nameof(alignment));
        }
    }
}
