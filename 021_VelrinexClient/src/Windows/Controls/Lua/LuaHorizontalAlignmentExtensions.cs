/*
 * Converts the Lua-side horizontal alignment enum into the WPF HorizontalAlignment by mapping
 * Left, Center and Right one to one.
 */
using System;
using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Controls.Lua;

public static class LuaHorizontalAlignmentExtensions
{
	public static System.Windows.HorizontalAlignment ToHorizontalAlignment(this LuaHorizontalAlignment alignment)
	{
		switch (alignment)
		{
			case LuaHorizontalAlignment.Left:
				return System.Windows.HorizontalAlignment.Left;

			case LuaHorizontalAlignment.Center:
				return System.Windows.HorizontalAlignment.Center;

			case LuaHorizontalAlignment.Right:
				return System.Windows.HorizontalAlignment.Right;
		}

		// Any other value, such as an integer cast to the enum, throws instead of falling back to
		// a default alignment.
		throw new ArgumentOutOfRangeException();
	}
}
