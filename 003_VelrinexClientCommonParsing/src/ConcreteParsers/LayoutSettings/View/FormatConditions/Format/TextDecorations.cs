/*
 * Flags enum: Underline and Strikethrough combine by bitwise OR into 3.
 */
using System;
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions.Format;
[Flags]
public enum TextDecorations
{
    None = 0,
    Underline = 1,
    Strikethrough = 2
}
