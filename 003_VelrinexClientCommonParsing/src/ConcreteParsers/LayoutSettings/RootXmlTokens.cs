namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings
{
    /// <summary>
    /// Element names of the grid layout XML that the sort info and format parsers read; like the
    /// other layout elements, each is named as its property.
    /// </summary>
    public static class RootXmlTokens
    {
        /// <summary>
        /// Each value is its member name through nameof, so renaming a constant also renames the
        /// element the parsers look for, and layouts stored under the old name would no longer be
        /// read.
        /// </summary>
        public const string Background = nameof(Background);
        public const string BorderBrush = nameof(BorderBrush);
        public const string BorderBrushNegative = nameof(BorderBrushNegative);
        public const string ColorMax = nameof(ColorMax);
        public const string ColorMiddle = nameof(ColorMiddle);
        public const string ColorMin = nameof(ColorMin);
        public const string Elements = nameof(Elements);
        public const string ElementThresholdType = nameof(ElementThresholdType);
        public const string FieldName = nameof(FieldName);
        public const string Fill = nameof(Fill);
        public const string FillNegative = nameof(FillNegative);
        public const string FontFamily = nameof(FontFamily);
        public const string FontSize = nameof(FontSize);
        public const string FontStyle = nameof(FontStyle);
        public const string FontWeight = nameof(FontWeight);
        public const string Foreground = nameof(Foreground);
        public const string Icon = nameof(Icon);
        public const string SortOrder = nameof(SortOrder);
        public const string TextDecorations = nameof(TextDecorations);
        public const string Threshold = nameof(Threshold);
        public const string ThresholdComparisonType = nameof(ThresholdComparisonType);
    }
}
