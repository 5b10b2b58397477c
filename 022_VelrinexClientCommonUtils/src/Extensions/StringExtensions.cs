/*
 * Supplies string extensions for case-insensitive comparison under the invariant culture,
 * emptiness checks, splitting and regex-based cleanup.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Velrinex.Client.Common.Utils.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Splits before each uppercase letter except the first character. For example,
        /// "UserRoleName" gives "User Role Name". Only ASCII A-Z counts, and adjacent capitals
        /// split apart, so "ADGroup" gives "A D Group".
        /// </summary>
        public static string SplitCamelCase(this string source) => string.Join(" ", Regex.Split(source, @"(?<!^)(?=[A-Z])"));

        public static bool EqualsIC(this string leftSide, string rightSide) => string.Equals(leftSide, rightSide, StringComparison.InvariantCultureIgnoreCase);

        public static bool NotEqualsIC(this string leftSide, string rightSide) => !string.Equals(leftSide, rightSide, StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Null counts as empty here and in IsEmpty.
        /// </summary>
        public static bool IsNotEmpty(this string text) => !string.IsNullOrEmpty(text);

        /// <summary>
        /// Empty pieces are dropped, so "a,,b" split on ',' gives two items.
        /// </summary>
        public static string[] SplitString(this string text, params char[] chars) => text.Split(chars, StringSplitOptions.RemoveEmptyEntries);

        public static bool IsEmpty(this string text) => string.IsNullOrEmpty(text);

        /// <summary>
        /// A null receiver gives false instead of throwing. A null prefix still throws from
        /// StartsWith.
        /// </summary>
        public static bool StartsWithIC(this string leftSide, string prefix) => leftSide?.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase) ?? false;

        /// <summary>
        /// A null receiver gives false here but true in NotContainsIC, which keeps the two exact
        /// opposites.
        /// </summary>
        public static bool ContainsIC(this string leftSide, string part) => leftSide != null && CultureInfo.InvariantCulture.CompareInfo.IndexOf(leftSide, part,
            CompareOptions.IgnoreCase) > -1;

        public static bool NotContainsIC(this string leftSide, string part) => leftSide == null || CultureInfo.InvariantCulture.CompareInfo.IndexOf(leftSide, part,
            CompareOptions.IgnoreCase) == -1;

        /// <summary>
        /// Removes every run of whitespace, so "a b\tc" gives "abc".
        /// </summary>
        public static string NoWhiteSpaces(this string str) => Regex.Replace(str, @"\s+", "");

        /// <summary>
        /// Keeps only the characters a control name may hold (letters, digits and '_'), e.g.
        /// "Order-No." gives "OrderNo".
        /// </summary>
        public static string RemoveNotAllowedCharacters(this string text) => Regex.Replace(text, @"[^\p{L}\p{Nd}_]", "");
    }
}
