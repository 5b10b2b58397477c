/*
 * Maps the grid's comparison operator values to the symbol text used when building expression
 * strings.
 */
using DevExpress.Xpf.Grid;
using System;

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    public static class FormatConditionOperatorExtensions
    {
        public static string ToOperatorString(this FormatConditionOperator operatorParam)
        {
            switch (operatorParam)
            {
                case FormatConditionOperator.Equal: 
                    return "=";
                case FormatConditionOperator.Greater:
                    return ">";
                case FormatConditionOperator.GreatorOrEqual:
                    return ">=";
                case FormatConditionOperator.Less:
                    return "<";
                case FormatConditionOperator.LessOrEqual:
                    return "<=";
                // Only the five listed operators are handled; any other value throws an
                // ArgumentException with an empty message.
                default: throw new ArgumentException("");
            }
        }

    }
}
