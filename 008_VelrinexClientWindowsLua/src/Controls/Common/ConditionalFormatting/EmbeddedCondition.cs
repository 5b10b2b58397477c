/*
 * A condition that groups child conditions under one AND or OR conjunction and carries its own
 * style. Children may themselves be embedded conditions, so converting one to a grid condition
 * walks the whole tree, converting each child the same way and adding it to the grid group in
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Velrinex.Client.Common.Lua.ConditionalFormatting;
using Velrinex.Client.Windows.Lua.Controls.Extensions;

namespace Velrinex.Client.Windows.Lua.Controls.Common.ConditionalFormatting
{
    public partial class EmbeddedCondition : ConditionBase, IEmbeddedCondition
    {
        /// <summary>
        /// The argument order of the factory's condition creator (LuaFactory.CreateEmbeddedCondition);
        /// each condition gets a new guid.
        /// </summary>
        public EmbeddedCondition(FormatConditionConjunction conjunction, IStyle style, IEnumerable<IConditionBase> conditions = null)
            : base(System.Guid.NewGuid().ToString(), style)
        {
            Conjunction = conjunction;
            Conditions = conditions;
        }

        /// <summary>
        /// Builds a new list from the current sequence, appends the condition and stores that list,
        /// so the sequence given to the constructor is not modified.
        /// </summary>
        public void AddCondition(IConditionBase condition)
        {
            var conditions = Conditions.ToList();

            conditions.Add(condition);

            Conditions = conditions;
        }

        public IEnumerable<IConditionBase> Conditions { get; protected set; }
        public FormatConditionConjunction Conjunction { get; protected set; }


        public override ControlsV2.Grid.FormatCondition.ConditionBase ToGridCondition()
        {
            // The conjunction conversion throws ArgumentException for any value other than AND or
            // OR.
            var embeddedCondition = new ControlsV2.Grid.FormatCondition.EmbeddedCondition(Conjunction.ToGridFormatConditionConjunction(), (Style as Style).ToGridStyle(), Guid);

            // With no children, whether null or empty, the result is a grid group holding only the
            // conjunction, style and guid.
            if (Conditions != null && Conditions.Any())
            {
                foreach (var conditionBase in Conditions)
                {
                    // Each child must derive from ConditionBase for this cast; an embedded child
                    // recurses into this same method.
                    embeddedCondition.AddCondition(((ConditionBase)conditionBase).ToGridCondition());
                }
            }

            return embeddedCondition;
        }
    }
}
