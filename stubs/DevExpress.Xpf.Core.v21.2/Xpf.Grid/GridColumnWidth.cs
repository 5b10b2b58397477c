// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the width of a column, a
// number of device-independent pixels.
using System;
using System.ComponentModel;
using System.Globalization;

namespace DevExpress.Xpf.Grid
{
    [TypeConverter(typeof(GridColumnWidthConverter))]
    public struct GridColumnWidth
    {
        public GridColumnWidth(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static implicit operator GridColumnWidth(double value) => new GridColumnWidth(value);

        public static implicit operator double(GridColumnWidth width) => width.Value;

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Reads a width written as a number (as the XAML gives it).</summary>
    public class GridColumnWidthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) =>
            sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            value is string text ? new GridColumnWidth(double.Parse(text, CultureInfo.InvariantCulture)) : base.ConvertFrom(context, culture, value);
    }
}
