// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): an argument or the
// result of a spreadsheet function, a number or a text.
using System;
using System.Globalization;

namespace DevExpress.Spreadsheet.Functions
{
    public class ParameterValue
    {
        readonly object value;

        ParameterValue(object value)
        {
            this.value = value;
        }

        public bool IsText => value is string;

        public double NumericValue => value is double d ? d : 0;

        /// <summary>The text of the value; a number is written in the current culture.</summary>
        public string AsString()
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }

        public static implicit operator ParameterValue(double value) => new ParameterValue(value);

        public static implicit operator ParameterValue(string value) => new ParameterValue(value);
    }
}
