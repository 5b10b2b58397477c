/*
 * Extension method that copies a conditional-formatting style into a new grid style instance.
 */
using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;

namespace Velrinex.Client.Windows.Lua.Controls.Extensions
{
    public static class StyleExtensions
    {
        public static Style ToGridStyle(this Common.ConditionalFormatting.Style style)
        {
            var gridStyle = new Style();

            // The guid is carried over so the grid style keeps the same identity.
            gridStyle.Guid = style.Guid;
            // Both colours go through ToMediaColor because the grid style holds media colours.
            gridStyle.TextColor = style.TextColor.ToMediaColor();
            gridStyle.BackgroundColor = style.BackgroundColor.ToMediaColor();
            gridStyle.IsBold = style.IsBold;
            return gridStyle;
        }
    }
}
