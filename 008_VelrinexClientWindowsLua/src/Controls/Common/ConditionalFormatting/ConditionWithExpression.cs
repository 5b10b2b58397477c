/*
 * A condition that applies its style when a single expression holds. The grid conversion passes
 * the expression through unchanged and turns the style into a grid style.
 */
using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Windows.Lua.Controls.Extensions;

namespace Velrinex.Client.Windows.Lua.Controls.Common.ConditionalFormatting
{
    public partial class ConditionWithExpression : ConditionBase, IConditionWithExpression
    {
        /// <summary>
        /// The argument order of the factory's condition creator
        /// (LuaFactory.CreateConditionWithExpression); each condition gets a new guid.
        /// </summary>
        public ConditionWithExpression(string expression, IStyle style)
            : base(System.Guid.NewGuid().ToString(), style)
        {
            Expression = expression;
        }

        public string Expression { get; protected set; }

        public override ControlsV2.Grid.FormatCondition.ConditionBase ToGridCondition()
        {
            // The style must be the Common.ConditionalFormatting.Style class, because the
            // extension method ToGridStyle is defined only on that type and receives the result of
            // the cast.
            return new ControlsV2.Grid.FormatCondition.ConditionWithExpression(Expression, (Style as Style).ToGridStyle(), Guid);
        }
    }
}
