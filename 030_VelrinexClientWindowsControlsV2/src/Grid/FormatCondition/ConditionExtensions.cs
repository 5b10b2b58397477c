/*
 * Converts a ConditionBase into a DevExpress grid FormatCondition that keeps the condition's Guid,
 * so a grid entry can be traced back to the condition it came from.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Windows;

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    public static class ConditionExtensions
    {
        public static DevExpressFormatConditionWithGuid ToGridFormatCondition(
            this ConditionBase condition)
        {
            // A missing condition, or a condition without a style, yields null rather than an
            // exception, so callers must handle null.
            if(condition == null)
            {
                return null;
            }

            var style = condition.Style;

            if(style == null)
            {
                return null;
            }

            var conditionDev = new DevExpressFormatConditionWithGuid();

            conditionDev.Guid = condition.Guid;
            conditionDev.ApplyToRow = style.ApplyToRow;
            // The expression is whatever the condition's ToString returns: the raw text for
            // ConditionWithExpression, or the parenthesized combination for EmbeddedCondition.
            conditionDev.Expression = condition.ToString();
            conditionDev.FieldName = style.FieldName;
            conditionDev.Format = style.ToFormat();

            return conditionDev;
        }
    }
}
