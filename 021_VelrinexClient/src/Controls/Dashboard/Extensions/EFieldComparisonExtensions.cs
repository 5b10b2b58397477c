using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class EFieldComparisonExtensions
    {
        /// <summary>
        /// Maps a stored comparison onto the dashboard's criteria wrapper, one case per comparison
        /// with a matching criterion.
        /// </summary>
        public static CriteriaWrapper ToCriteria(this eFieldComparison comparison)
        {
            // Each case builds a new wrapper, so callers never share an instance and may change
            // the result freely.
            switch (comparison)
            {
                case eFieldComparison.Equals:
                    return new CriteriaWrapper(Criteria.EQUALS);
                case eFieldComparison.In:
                    return new CriteriaWrapper(Criteria.IN);
                case eFieldComparison.Contains:
                    return new CriteriaWrapper(Criteria.CONTAINS);
                case eFieldComparison.BeginsWith:
                    return new CriteriaWrapper(Criteria.BEGINS_WITH);
                case eFieldComparison.EndsWith:
                    return new CriteriaWrapper(Criteria.ENDS_WITH);
                case eFieldComparison.IsEmpty:
                    return new CriteriaWrapper(Criteria.IS_EMPTY);
                case eFieldComparison.IsNotEmpty:
                    return new CriteriaWrapper(Criteria.IS_NOT_EMPTY);
                case eFieldComparison.Less:
                    return new CriteriaWrapper(Criteria.LESS);
                case eFieldComparison.LessOrEqual:
                    return new CriteriaWrapper(Criteria.LESS_OR_EQUAL);
                case eFieldComparison.Greater:
                    return new CriteriaWrapper(Criteria.GREATER);
                case eFieldComparison.GreaterOrEqual:
                    return new CriteriaWrapper(Criteria.GREATER_OR_EQUAL);
                case eFieldComparison.EqualsCaseSensitive:
                    return new CriteriaWrapper(Criteria.EQUALS_CASE_SENSITIVE);
                case eFieldComparison.Unequal:
                    return new CriteriaWrapper(Criteria.UNEQUAL);
                case eFieldComparison.FullText:
                    return new CriteriaWrapper(Criteria.FULL_TEXT);
                case eFieldComparison.Between:
                    return new CriteriaWrapper(Criteria.BETWEEN);
                case eFieldComparison.ContainsWord:
                    return new CriteriaWrapper(Criteria.CONTAINS_WORD);
                case eFieldComparison.ContainsText:
                    return new CriteriaWrapper(Criteria.CONTAINS_TEXT);
                case eFieldComparison.NotBeginsWith:
                    return new CriteriaWrapper(Criteria.NOT_BEGINS_WITH);
                case eFieldComparison.NotContainsText:
                    return new CriteriaWrapper(Criteria.NOT_CONTAINS_TEXT);
                case eFieldComparison.NotContainsWord:
                    return new CriteriaWrapper(Criteria.NOT_CONTAINS_WORD);
                case eFieldComparison.NotContains:
                    return new CriteriaWrapper(Criteria.NOT_CONTAINS);
                case eFieldComparison.NotEndsWith:
                    return new CriteriaWrapper(Criteria.NOT_ENDS_WITH);
                case eFieldComparison.NotIn:
                    return new CriteriaWrapper(Criteria.NOT_IN);
                // Any comparison without a case here, including values added to the enum later,
                // silently becomes EQUALS rather than failing, so a new comparison needs its own
                // case to keep its meaning.
                default:
                    return new CriteriaWrapper(Criteria.EQUALS);
            }
        }
    }
}
