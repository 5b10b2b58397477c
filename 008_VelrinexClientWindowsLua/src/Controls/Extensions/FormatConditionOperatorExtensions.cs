/*
 * Extension method that translates the Lua conditional-formatting operator into the grid's
 * operator enum, member for member under the same names.
 */
using System;
using Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;

namespace Velrinex.Client.Windows.Lua.Controls.Extensions
{
    public static class FormatConditionOperatorExtensions
    {
        public static FormatConditionOperator
            ToGridFormatConditionOperator(this Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionOperator operatorParam)
        {
            // The five operators, SmallerThanConstant, GreaterThanConstant, Equals, NotEquals and
            // PositiveValue, each map to the grid member with the same name.
            switch (operatorParam)
            {
                case Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionOperator.SmallerThanConstant:
                    return FormatConditionOperator.SmallerThanConstant;
                case Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionOperator.GreaterThanConstant:
                    return FormatConditionOperator.GreaterThanConstant;
                case Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionOperator.Equals:
                    return FormatConditionOperator.Equals;
                case Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionOperator.NotEquals:
                    return FormatConditionOperator.NotEquals;
                case Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionOperator.PositiveValue:
                    return FormatConditionOperator.PositiveValue;
                default:
                    // Any other value throws ArgumentException instead of picking an operator, so
                    // a new Lua operator needs its own case here before grids can use it.
                    throw new ArgumentException("Unknown type of FormatConditionOperator.");
            }
        }
    }
}
