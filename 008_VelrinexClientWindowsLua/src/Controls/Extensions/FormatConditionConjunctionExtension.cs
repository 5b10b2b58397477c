/*
 * Extension method that turns the Lua conditional-formatting conjunction into the grid's
 * conjunction enum.
 */
using System;
using Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition;

namespace Velrinex.Client.Windows.Lua.Controls.Extensions
{
    public static class FormatConditionConjunctionExtension
    {
        public static FormatConditionConjunction ToGridFormatConditionConjunction(this
            Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionConjunction conjunction)
        {
            // The Lua enum uses upper-case AND/OR and the grid enum uses And/Or; the two map by
            // meaning.
            switch (conjunction)
            {
                case Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionConjunction.AND:
                    return ControlsV2.Grid.FormatCondition.FormatConditionConjunction.And;
                case Velrinex.Client.Common.Lua.ConditionalFormatting.FormatConditionConjunction.OR:
                    return ControlsV2.Grid.FormatCondition.FormatConditionConjunction.Or;
                default:
                    // Unlike the display converters there is no fallback; an unmapped conjunction
                    // stops the conversion with an ArgumentException.
                    throw new ArgumentException("Unknown Type of FormatConditionConjunction.");
            }
        }
    }
}
