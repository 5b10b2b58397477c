using System.Windows.Media;

namespace Velrinex.Client.Common.Lua.UserInterface;

/// <summary>
/// A colour handed between scripts and controls. Channels are held as 0..255 values; the default
/// value (all channels 0) means "no colour".
/// </summary>
public struct LuaColor
{
    public LuaColor(double r, double g, double b, double a = 255d)
    {
        R = r;
        G = g;
        B = b;
        A = a;
    }

    public double R { get; set; }

    public double G { get; set; }

    public double B { get; set; }

    public double A { get; set; }

    public static LuaColor Black => new LuaColor(0d, 0d, 0d);

    public static LuaColor FromColor(Brush brush)
    {
        if (brush is not SolidColorBrush solid)
        {
            return default;
        }

        var c = solid.Color;
        return new LuaColor(c.R, c.G, c.B, c.A);
    }

    public static Brush ToColor(LuaColor color)
    {
        if (color.Equals(default(LuaColor)))
        {
            return null;
        }

        return new SolidColorBrush(Color.FromArgb((byte)color.A, (byte)color.R, (byte)color.G, (byte)color.B));
    }
}
