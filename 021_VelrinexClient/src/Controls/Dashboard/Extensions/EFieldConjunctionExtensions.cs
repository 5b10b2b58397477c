/*
 * Converts a field conjunction into a new OperatorWrapper carrying AND or OR. Any other value
 * defaults to AND, matching the reverse mapping in ToEFieldConjunction.
 */
using System;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class EFieldConjunctionExtensions
    {
        public static OperatorWrapper ToOperator(this eFieldConjunction conjunction)
        {
            if (conjunction == eFieldConjunction.AND)
                return new OperatorWrapper { Type = Operator.AND };

            if (conjunction == eFieldConjunction.OR)
                return new OperatorWrapper { Type = Operator.OR };
            
            return new OperatorWrapper { Type = Operator.AND };
        }
    }
}
