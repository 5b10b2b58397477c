/*
 * Translates the dashboard's Criteria values into the matching eFieldComparison values through one
 * extension method with one switch case per criterion. A caller holding a Criteria gets the
 * comparison back, or an exception if no case matches.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Types;
using System;

namespace Velrinex.Client.Controls.Dashboard.Extensions
{
    public static class CriteriaExtensions
    {
        /// <summary>
        /// Each of the 23 listed Criteria members maps to exactly one eFieldComparison, mostly by
        /// the same name. A few names differ, for example CONTAINS_WORD becomes ContainWords and
        /// UNEQUAL becomes Unequal. A new Criteria member needs its own case here, or every call
        /// with it throws.
        /// </summary>
        public static eFieldComparison ToEFieldComparison(this Criteria criteria)
        {
            switch (criteria)
            {
                case Criteria.EQUALS:
                    return eFieldComparison.Equal;
                case Criteria.GREATER:
                    return eFieldComparison.Greater;
                case Criteria.LESS:
                    return eFieldComparison.Less;
                case Criteria.GREATER_OR_EQUAL:
                    return eFieldComparison.GreaterEqual;
                case Criteria.LESS_OR_EQUAL:
                    return eFieldComparison.LessEqual;
                case Criteria.BEGINS_WITH:
                    return eFieldComparison.BeginsWith;
                case Criteria.BETWEEN:
                    return eFieldComparison.Between;
                case Criteria.CONTAINS:
                    return eFieldComparison.Contains;
                case Criteria.CONTAINS_TEXT:
                    return eFieldComparison.ContainText;
                case Criteria.CONTAINS_WORD:
                    return eFieldComparison.ContainWords;
                case Criteria.ENDS_WITH:
                    return eFieldComparison.EndsWith;
                case Criteria.EQUALS_CASE_SENSITIVE:
                    return eFieldComparison.EqualCaseSensitive;
                case Criteria.FULL_TEXT:
                    return eFieldComparison.FullText;
                case Criteria.IN:
                    return eFieldComparison.In;
                case Criteria.IS_EMPTY:
                    return eFieldComparison.IsEmpty;
                case Criteria.IS_NOT_EMPTY:
                    return eFieldComparison.IsNotEmpty;
                case Criteria.NOT_BEGINS_WITH:
                    return eFieldComparison.NotBeginsWith;
                case Criteria.NOT_CONTAINS:
                    return eFieldComparison.NotContains;
                case Criteria.NOT_CONTAINS_TEXT:
                    return eFieldComparison.NotContainText;
                case Criteria.NOT_CONTAINS_WORD:
                    return eFieldComparison.NotContainWords;
                case Criteria.NOT_ENDS_WITH:
                    return eFieldComparison.NotEndsWith;
                case Criteria.NOT_IN:
                    return eFieldComparison.NotIn;
                case Criteria.UNEQUAL:
                    return eFieldComparison.Unequal;
                default:
                    // Reached by any Criteria value that has no case above, including an integer
                    // cast to Criteria that names no member. The exception goes to the caller
                    // instead of falling back to some default comparison.
                    throw new ArgumentOutOfRangeException("Criteria not found");
            }
        }
    }
}
