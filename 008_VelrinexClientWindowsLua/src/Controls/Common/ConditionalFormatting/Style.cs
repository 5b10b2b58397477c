using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.ControlsV2.Grid;
using Velrinex.Client.Windows.Lua.Extensions;
using FormatCondition =  Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;

namespace Velrinex.Client.Windows.Lua.Controls.Common.ConditionalFormatting;

/// <summary>
/// Script-side style for a formatting rule, converted into the grid's own style object when the
/// condition is handed to the grid.
/// </summary>
public class Style : IStyle
{
    public bool ApplyToRow { get; set; }
    public LuaColor Background { get; set; }
    public string FieldName { get; set; }
    public LuaColor Foreground { get; set; }

    public FormatCondition.Style ToGridStyle()
    {
        // A fresh grid style is built on each call, so later edits to this object do not reach
        // styles already converted.
        FormatCondition.Style result = new FormatCondition.Style
        {
            FieldName = FieldName,
            Background = Background.ToDrawingColor(),
            Foreground = Foreground.ToDrawingColor(),
            ApplyToRow = ApplyToRow
        };

        return result;
    }
}
