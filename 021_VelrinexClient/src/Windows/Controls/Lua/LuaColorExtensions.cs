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

			// Each channel is expected in 0..1 and scaled to a byte, e.g. 0.5 * 255 = 127.5,
			// truncated to 127.
			return new SolidColorBrush(Color.FromArgb(
				(byte)(luaColor.A * 255d),
				(byte)(luaColor.R * 255d),
				(byte)(luaColor.G * 255d),
				(byte)(luaColor.B * 255d)));
		}

		public static LuaColor ToLuaColor(this Brush brush)
		{
			if (brush == null)
			{
				return default;
			}

			// Only SolidColorBrush is supported; any other brush type throws InvalidCastException.
			var c = ((SolidColorBrush)brush).Color;
			// Channels are passed through as raw bytes 0..255, not scaled back to 0..1, and are
			// passed in R, G, B, A order.
			return new LuaColor(
				(double)c.R,
				(double)c.G,
				(double)c.B,
				(double)c.A);
		}
	}
}
