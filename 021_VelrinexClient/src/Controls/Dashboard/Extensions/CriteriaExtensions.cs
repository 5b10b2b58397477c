using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Types;
using System;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    /// <summary>
    /// Maps the dashboard's filter criteria onto the query layer's comparison operators, one to one
    /// by name.
    /// </summary>
    public static class CriteriaExtensions
    {
        /// <summary>
        /// Every Criteria value listed here has a matching operator; a value added to Criteria
        /// without a case here throws at runtime rather than failing to compile.
        /// </summary>
        public static eFieldComparison ToEFieldComparison(this Criteria criteria)
        {
            switch (criteria)
            {
                case Criteria.EQUALS:
                    return eFieldComparison.EQUAL;
                case Criteria.GREATER:
                    return eFieldComparison.GREATER;
                case Criteria.LESS:
                    return eFieldComparison.LESS;
                case Criteria.GREATER_OR_EQUAL:
                    return eFieldComparison.GREATER_OR_EQUAL;
                case Criteria.LESS_OR_EQUAL:
                    return eFieldComparison.LESS_OR_EQUAL;
                case Criteria.BEGINS_WITH:
                    return eFieldComparison.BEGINS_WITH;
                case Criteria.BETWEEN:
                    return eFieldComparison.BETWEEN;
                case Criteria.CONTAINS:
                    return eFieldComparison.CONTAINS;
                case Criteria.CONTAINS_TEXT:
                    return eFieldComparison.CONTAINS_TEXT;
                case Criteria.CONTAINS_WORD:
                    return eFieldComparison.CONTAINS_WORD;
                case Criteria.ENDS_WITH:
                    return eFieldComparison.ENDS_WITH;
                case Criteria.EQUALS_CASE_SENSITIVE:
                    // The names differ between the two enums here, EQUALS becoming EQUAL, so a
                    // search by identical name would miss this pair and the EQUALS one.
                    return eFieldComparison.EQUAL_CASE_SENSITIVE;
                case Criteria.FULL_TEXT:
                    return eFieldComparison.FULL_TEXT;
                case Criteria.IN:
                    return eFieldComparison.IN;
                case Criteria.IS_EMPTY:
                    return eFieldComparison.IS_EMPTY;
                case Criteria.IS_NOT_EMPTY:
                    return eFieldComparison.IS_NOT_EMPTY;
                case Criteria.NOT_BEGINS_WITH:
                    return eFieldComparison.NOT_BEGINS_WITH;
                case Criteria.NOT_CONTAINS:
                    return eFieldComparison.NOT_CONTAINS;
                case Criteria.NOT_CONTAINS_TEXT:
                    return eFieldComparison.NOT_CONTAINS_TEXT;
                case Criteria.NOT_CONTAINS_WORD:
                    return eFieldComparison.NOT_CONTAINS_WORD;
                case Criteria.NOT_ENDS_WITH:
                    return eFieldComparison.NOT_ENDS_WITH;
                case Criteria.NOT_IN:
                    return eFieldComparison.NOT_IN;
                case Criteria.UNEQUAL:
                    return eFieldComparison.UNEQUAL;
                default:
                    // The message is passed as the parameter name argument of
                    // ArgumentOutOfRangeException, so it appears as ParamName rather than as the
                    // exception's message.
                    throw new ArgumentOutOfRangeException("Criteria not found");
            }
        }
    }
}
