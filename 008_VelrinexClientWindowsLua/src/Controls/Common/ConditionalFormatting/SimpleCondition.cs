/*
 * Holds one field, operator and value condition with its style, as exposed to Lua, and converts it
 * into the grid control's own condition type. The constructor fixes the identifier, and
 * ToGridCondition builds the grid condition from the stored values and reuses that identifier.
 */
using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Windows.ControlsV2.Grid;
using FormatCondition =  Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;

namespace Velrinex.Client.Windows.Lua.Controls.Common.ConditionalFormatting;

public class SimpleCondition : ConditionBase, ISimpleCondition
{
    /// <summary>
    /// The argument order of the factory's condition creator (LuaFactory.CreateSimpleCondition);
    /// each condition gets a new guid.
    /// </summary>
    public SimpleCondition(string fieldName, FormatConditionOperator operatorParam, string value, IStyle style)
        : base(System.Guid.NewGuid().ToString(), style)
    {
        FieldName = fieldName;
        Operator = operatorParam;
        Value = value;
    }

    public string FieldName { get; protected set; }
    public FormatConditionOperator Operator { get; protected set; }
    public string Value { get; protected set; }

    public override FormatCondition.ConditionBase ToGridCondition()
    {
        // The operator cast maps by numeric value, so both enums must keep matching values, and
        // Style must be this Style class because the as-cast gives null for any other IStyle.
        return new FormatCondition.SimpleCondition(
            FieldName,
            (FormatCondition.FormatConditionOperator) Operator,
            Value,
            (Style as Style).ToGridStyle(),
            Guid);
    }
}
