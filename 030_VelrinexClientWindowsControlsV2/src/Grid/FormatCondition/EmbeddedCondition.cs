/*
 * Groups child conditions, leaf or composite, under one And or Or conjunction and renders them as
 * a single parenthesized expression. Children are added one at a time with AddCondition. ToString
 * calls each child's own ToString, so nested groups produce nested parentheses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    public class EmbeddedCondition: ConditionBase
    {
        private List<ConditionBase> _conditions;

        private FormatConditionConjunction _conjunction;

        public List<ConditionBase> Conditions
        {
            get => _conditions;
            protected set 
            { 
                _conditions = value;
            }
        }

        public FormatConditionConjunction Conjunction
        { 
            get => _conjunction;
            protected set 
            { 
                _conjunction = value; 
            } 
        }

        public EmbeddedCondition(
            FormatConditionConjunction conjunction,
            Style style,
            string guid): base(guid,style)
        {
            Conjunction = conjunction;
            Conditions = new List<ConditionBase>();
        }

        public void AddCondition(ConditionBase condition)
        {
            Conditions.Add(condition);
        }

        public override string ToString()
        {
            // thisIndex counts children from 1, and a conjunction follows a child only while more
            // children remain, so the last child gets none. With children A and B and And, the
            // text grows from '(' to '(A And ', then to '(A And B  ', and ends as '(A And B  )'.
            // An empty list gives '()'.
            var thisIndex = 1;

            return Conditions.Aggregate("(", (current, condition) =>
            {
                // Any conjunction other than And is written as Or.
                var thisSuportIndex = Conditions.Count > thisIndex++
                    ? Conjunction == FormatConditionConjunction.And 
                    ? "And" 
                    : "Or"
                    : string.Empty;

                var ret = current + $"{condition} {thisSuportIndex} ";

                return ret;
            }) + ")";
        }
    }
}
