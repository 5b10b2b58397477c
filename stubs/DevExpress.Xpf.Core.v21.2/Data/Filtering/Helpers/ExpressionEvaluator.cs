// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the evaluator of a
// criteria against an object's properties. The criteria stand-in keeps only its text, so this
// evaluates nothing: Evaluate gives null (no value known).
using System.ComponentModel;

namespace DevExpress.Data.Filtering.Helpers
{
    public class ExpressionEvaluator
    {
        public ExpressionEvaluator(PropertyDescriptorCollection properties, CriteriaOperator criteria)
        {
            Properties = properties;
            Criteria = criteria;
        }

        public PropertyDescriptorCollection Properties { get; }

        public CriteriaOperator Criteria { get; }

        public object Evaluate(object theObject)
        {
            return null;
        }
    }
}
