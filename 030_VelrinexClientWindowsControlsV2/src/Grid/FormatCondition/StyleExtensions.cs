/*
 * Converts a condition Style into a DevExpress conditional-formatting Format by copying only the
 * two brushes; FieldName and ApplyToRow are not carried over.
 */
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;

public static class StyleExtensions
{
    public static Format ToFormat(this Style style)
    {
        // A null style gives a null format rather than throwing.
        if (style == null)
        {
            return null;
        }

        var format = new Format
        {
            Foreground = style.Foreground,
            Background = style.Background
        };

        return format;
    }
}
