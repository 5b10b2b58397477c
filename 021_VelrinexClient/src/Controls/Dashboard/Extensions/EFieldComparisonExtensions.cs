/*
 * Translates a field comparison into a new CriteriaWrapper whose Type is the matching Criteria
 * member, with one case per comparison. Each call returns a fresh wrapper, so a caller can change
 * it without affecting others. Any comparison with no case falls back to an equality criterion
 * rather than throwing.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class EFieldComparisonExtensions
    {
        /// <summary>
        /// Only Type is set on the returned wrapper, and its other members keep their defaults.
        /// Most cases map by name, but ContainWords and NotContainWords go to the singular
        /// CONTAINS_WORD and NOT_CONTAINS_WORD. LessEqual and GreaterEqual go to the spelled-out
        /// LESS_OR_EQUAL and GREATER_OR_EQUAL.
        /// </summary>
        public static CriteriaWrapper ToCriteria(this eFieldComparison comparison)
        {
            switch (comparison)
            {
                case eFieldComparison.Equal:
                    return new CriteriaWrapper { Type = Criteria.EQUALS };
                case eFieldComparison.In:
                    return new CriteriaWrapper { Type = Criteria.IN };
                case eFieldComparison.Contains:
                    return new CriteriaWrapper { Type = Criteria.CONTAINS };
                case eFieldComparison.BeginsWith:
                    return new CriteriaWrapper { Type = Criteria.BEGINS_WITH };
                case eFieldComparison.EndsWith:
                    return new CriteriaWrapper { Type = Criteria.ENDS_WITH };
                case eFieldComparison.IsEmpty:
                    return new CriteriaWrapper { Type = Criteria.IS_EMPTY };
                case eFieldComparison.IsNotEmpty:
                    return new CriteriaWrapper { Type = Criteria.IS_NOT_EMPTY };
                case eFieldComparison.Less:
                    return new CriteriaWrapper { Type = Criteria.LESS };
                case eFieldComparison.LessEqual:
                    return new CriteriaWrapper { Type = Criteria.LESS_OR_EQUAL };
                case eFieldComparison.Greater:
                    return new CriteriaWrapper { Type = Criteria.GREATER };
                case eFieldComparison.GreaterEqual:
                    return new CriteriaWrapper { Type = Criteria.GREATER_OR_EQUAL };
                case eFieldComparison.EqualCaseSensitive:
                    return new CriteriaWrapper { Type = Criteria.EQUALS_CASE_SENSITIVE };
                case eFieldComparison.Unequal:
                    return new CriteriaWrapper { Type = Criteria.UNEQUAL };
                case eFieldComparison.FullText:
                    return new CriteriaWrapper { Type = Criteria.FULL_TEXT };
                case eFieldComparison.Between:
                    return new CriteriaWrapper { Type = Criteria.BETWEEN };
                case eFieldComparison.ContainWords:
                    return new CriteriaWrapper { Type = Criteria.CONTAINS_WORD };
                case eFieldComparison.ContainText:
                    return new CriteriaWrapper { Type = Criteria.CONTAINS_TEXT };
                case eFieldComparison.NotBeginsWith:
                    return new CriteriaWrapper { Type = Criteria.NOT_BEGINS_WITH };
                case eFieldComparison.NotContainText:
                    return new CriteriaWrapper { Type = Criteria.NOT_CONTAINS_TEXT };
                case eFieldComparison.NotContainWords:
                    return new CriteriaWrapper { Type = Criteria.NOT_CONTAINS_WORD };
                case eFieldComparison.NotContains:
                    return new CriteriaWrapper { Type = Criteria.NOT_CONTAINS };
                case eFieldComparison.NotEndsWith:
                    return new CriteriaWrapper { Type = Criteria.NOT_ENDS_WITH };
                case eFieldComparison.NotIn:
                    return new CriteriaWrapper { Type = Criteria.NOT_IN };
                // Unlisted values give the same result as Equal, so an unknown comparison silently
                // becomes an equality test instead of raising an error.
                default:
                    return new CriteriaWrapper { Type = Criteria.EQUALS };
            }
        }
    }
}
