/*
 * Carries the colours, target field and whole-row flag of a Lua conditional format and turns them
 * into the grid control's style object. The properties stay settable after construction, so
 * ToGridStyle uses their values at the time of the call and converts each LuaColor through
 * LuaColor.ToColor.
 */
using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.ControlsV2.Grid;
using FormatCondition =  Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;

namespace Velrinex.Client.Windows.Lua.Controls.Common.ConditionalFormatting;

public class Style : IStyle
{
    /// <summary>
    /// The argument order of the factory's style creator (LuaFactory.CreateStyle).
    /// </summary>
    public Style(bool applyToRow, string fieldName, LuaColor foreground, LuaColor background)
    {
        ApplyToRow = applyToRow;
        FieldName = fieldName;
        Foreground = foreground;
        Background = background;
    }

    public bool ApplyToRow { get; set; }
    public LuaColor Background { get; set; }
    public string FieldName { get; set; }
    public LuaColor Foreground { get; set; }

    public FormatCondition.Style ToGridStyle()
    {
        // Each call builds a new grid style, so later changes to these properties do not update
        // styles that were already returned.
        FormatCondition.Style result = new FormatCondition.Style
        {
            FieldName = FieldName,
            Background = LuaColor.ToColor(Background),
            Foreground = LuaColor.ToColor(Foreground),
            ApplyToRow = ApplyToRow
        };

        return result;
    }
}
