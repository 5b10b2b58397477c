/*
 * Converts arbitrary values into parsed brushes by trying the general brush conversion and a
 * linear-gradient text parse in a fixed order, and falls back to a default the caller supplies.
 */
using System;

using Velrinex.Client.Common.Parsing.Converters;
using Velrinex.Client.Common.Parsing.ConcreteParsers.Brushes;
using Velrinex.Client.Common.Parsing.Dependencies;
using Velrinex.Client.Common.Parsing.Interfaces;

namespace Velrinex.Client.Common.Parsing.Converters
{
    public abstract class ExtendedConverters
    {
        /// <summary>
        /// Captures defaultValue in a closure so the result can be passed wherever a converter
        /// function is expected.
        /// </summary>
        public static Func<object, IParsedBrush> ConvertBrushSafe(IParsedBrush defaultValue = null)
        {
            return (value => ExtendedConverters.DoConvertBrushSafe(value, defaultValue));
        }

        public static IParsedBrush DoConvertBrushSafe(object value, IParsedBrush defaultValue = null)
        {
            string s = null;
            IParsedBrush x = null;
            // Non-null, non-string values go to the default converter first. Next, text at least
            // as long as LinearGradientBrushXml's assembly-qualified name is tried as a gradient.
            // Then the default converter is tried on the value, and last the gradient parse runs
            // on any text; defaultValue is returned only when all of these give null.
            return (value != null && !(value is string) && (x = DefaultConverters.DoConvertBrushSafe(value)) != null)
                ? x
                : (((s = ((value != null) ? value.ToString() : null)) != null && s.Length >= typeof(LinearGradientBrushXml).AssemblyQualifiedName.Length) && (x = LinearGradientBrushFrom(s)) != null)
                  ? x
                  : ((x = DefaultConverters.DoConvertBrushSafe(value)) != null)
                    ? x
                    : (LinearGradientBrushFrom(s)) ?? defaultValue;
        }

        private static IParsedLinearGradientBrush LinearGradientBrushFrom(string s, IParsedLinearGradientBrush x = null)
        {
            var lgBrush = new LinearGradientBrushXml(s);
            // Returns x, which is null unless given, when the text does not form a valid gradient.
            return (lgBrush.IsValid) ? ParsingHelpers.CreateLinearGradientBrush(lgBrush) : x;
        }
    }
}
