/*
 * A leaf condition that carries a ready-made grid expression string along with the Guid and Style
 * from the base class.
 */
using DevExpress.Xpf.Grid;
using System.Windows;

namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    public class ConditionWithExpression: ConditionBase
    {
        private string _expression;


        public string Expression
        {
            get => _expression;
            protected set
            {
                _expression = value;
            }
        }

        public ConditionWithExpression(string expression, 
            Style style, 
            string guid): base(guid, style)
        {
            Expression = expression;
        }

        /// <summary>
        /// Returning the expression unchanged is what lets ToGridFormatCondition copy it straight
        /// into the DevExpress Expression.
        /// </summary>
        public override string ToString() => Expression;

    }
}
