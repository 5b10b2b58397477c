/*
 * Base for the Lua conditional-formatting conditions: it holds each condition's guid and style,
 * and subclasses turn themselves into the grid's own condition objects.
 */
using Velrinex.Client.Common.Lua.ConditionalFormatting;

namespace Velrinex.Client.Windows.Lua.Controls.Common.ConditionalFormatting
{
    public abstract class ConditionBase : IConditionBase
    {
        protected ConditionBase(string guid, IStyle style)
        {
            Guid = guid;
            Style = style;
        }

        public string Guid { get; protected set; }
        public IStyle Style { get; protected set; }

        /// <summary>
        /// Called when a condition is handed to the grid; the guid is passed through so the grid
        /// condition keeps the same identity.
        /// </summary>
        public abstract ControlsV2.Grid.FormatCondition.ConditionBase ToGridCondition();
    }
}
