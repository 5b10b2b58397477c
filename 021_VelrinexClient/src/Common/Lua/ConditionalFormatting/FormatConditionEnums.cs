using System;

namespace Velrinex.Client.Common.Lua.ConditionalFormatting;

/// <summary>
/// Functions for enum <see cref="FormatConditionConjunction"/>.
/// </summary>
public static class FormatConditionConjunctionExtensions
{
    /// <summary>
    /// Get a query expression string for this type of <see cref="FormatConditionConjunction"/>.
    /// </summary>
    /// <returns>A query expression string based on the enum value.</returns>
    /// <exception cref="ArgumentException">Thrown if the enum value is unknown.</exception>
    public static string ToExpressionString(this FormatConditionConjunction conjunction)
    {
        // The result carries surrounding spaces so callers can concatenate directly: "a" + " AND "
        // + "b" gives "a AND b".
        if (conjunction == FormatConditionConjunction.AND)
        {
            return $" AND ";
        }
        else if (conjunction == FormatConditionConjunction.OR)
        {
            return $" OR ";
        }

        // Only AND and OR are mapped. Any other value, for example an integer cast to the enum,
        // ends here.
        throw new ArgumentException();
    }
}

/// <summary>
/// Functions for enum <see cref="FormatConditionOperator"/>.
/// </summary>
public static class FormatConditionOperatorExtensions
{
    /// <summary>
    /// Get a query operator string for this type of <see cref="FormatConditionOperator"/>.
    /// </summary>
    /// <returns>A query operator string based on the enum value.</returns>
    /// <exception cref="ArgumentException">Thrown if the enum value is unknown.</exception>
    public static string ToOperatorString(this FormatConditionOperator operatorParam)
    {
        // Every operator string is padded with spaces so it can sit between two operands without
        // extra separators, for example "x" + " >= " + "5" gives "x >= 5".
        if (operatorParam is FormatConditionOperator.Equal)
        {
            return " = ";
        }
        else if (operatorParam is FormatConditionOperator.Greater)
        {
            return " > ";
        }
        else if (operatorParam is FormatConditionOperator.Less)
        {
            return " < ";
        }
        else if (operatorParam is FormatConditionOperator.GreatorOrEqual)
        {
            return " >= ";
        }
        else if (operatorParam is FormatConditionOperator.LessOrEqual)
        {
            return " <= ";
        }

        // Values without a branch above, including undefined casts, throw rather than producing an
        // empty operator in the expression.
        throw new ArgumentException();
    }
}
