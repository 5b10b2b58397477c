/*
 * Converts an OperatorWrapper back to a field conjunction, the reverse of ToOperator. Any operator
 * other than AND or OR becomes AND.
 */
using System;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class OperatorsExtensions
    {
        public static eFieldConjunction ToEFieldConjunction(this OperatorWrapper op)
        {
            return op.Type switch
            {
                Operator.AND => eFieldConjunction.AND,
                Operator.OR => eFieldConjunction.OR,
                _ => eFieldConjunction.AND
            };
        }
    }
}
