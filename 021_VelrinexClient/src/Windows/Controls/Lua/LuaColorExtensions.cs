using System.Windows.Media;
using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Controls.Lua
{
	public static class LuaColorExtensions
	{
		public static Brush ToSolidColorBrush(this LuaColor luaColor)
		{
			// The default color value means "no color" and maps to a null brush rather than
			// transparent black.
			if (luaColor.Equals(default(LuaColor)))
			{
				return null;
			}

			// Each channel is held in 0..255, as LuaColor keeps it, and cast to a byte.
			return new SolidColorBrush(Color.FromArgb(
				(byte)luaColor.A,
				(byte)luaColor.R,
				(byte)luaColor.G,
				(byte)luaColor.B));
		}

		public static LuaColor ToLuaColor(this Brush brush)
		{
			if (brush == null)
			{
				return default;
			}

			// Only SolidColorBrush is supported; any other brush type throws InvalidCastException.
			var c = ((SolidColorBrush)brush).Color;
			// Channels are passed through as bytes 0..255, the range ToSolidColorBrush takes, and
			// are passed in R, G, B, A order.
			return new LuaColor(
				(double)c.R,
				(double)c.G,
				(double)c.B,
				(double)c.A);
		}
	}
}
