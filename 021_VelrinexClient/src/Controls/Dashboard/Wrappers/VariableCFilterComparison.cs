/*
 * Subclass of cFilterComparison that adds no members of its own. Each constructor passes its
 * arguments unchanged to the matching base constructor: one for a field comparison with an
 * optional second value, one with a leading conjunction, and one for a nested filter joined by a
 * conjunction.
 */
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class VariableCFilterComparison : cFilterComparison
    {
        #region Constructors

        public VariableCFilterComparison(string fieldName, eFieldComparison comparison, object value, object value2 = null)
            : base(fieldName, comparison, value, value2)
        {
        }
        
        public VariableCFilterComparison(eFieldConjunction conjunction, string fieldName, eFieldComparison comparison, object value)
            : base(conjunction, fieldName, comparison, value) 
        {
        }

        public VariableCFilterComparison(eFieldConjunction conjunction, cFilter filter)
            : base(conjunction, filter)
        {
        }

        #endregion
    }
}
