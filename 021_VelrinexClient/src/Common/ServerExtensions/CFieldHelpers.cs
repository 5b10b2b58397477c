using Velrinex.Client.Common.Utility.Helpers;
using Velrinex.Database;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Common.ServerExtensions
{
    public static class CFieldHelpers
    {
        /// <summary>
        /// Splits fully qualified field name into its parents.
        /// </summary>
        public static IEnumerable<cField> GetParentFields(this cField field, cFields fields, bool rootLast = true)
        {
            return GetParentFields(field.Name, (IReadOnlyDictionary<string, cField>)fields, rootLast);
        }
        /// <summary>
        /// Splits fully qualified field name into its parents.
        /// </summary>
        public static IEnumerable<CFieldDecorator> GetParentFields(this CFieldDecorator field, IReadOnlyDictionary<string, CFieldDecorator> fields, bool rootLast = true)
        {
            return GetParentFields(field.Name, fields, rootLast);
        }
        /// <summary>
        /// The object is cast to string, so anything else throws. A null dictionary yields an empty
        /// sequence, and parent names with no entry in the dictionary are dropped rather than
        /// returned as nulls.
        /// </summary>
        static IEnumerable<T> GetParentFields<T>(this object a, IReadOnlyDictionary<string, T> fields, bool rootLast = true) where T:class
        {
            if (fields == null)
                return Enumerable.Empty<T>();
            return ((string)a).GetParentFieldNames(rootLast)
                .Select(fn => fields.TryFetchValueR(fn))
                .Where(f => f != null);
        }

        /// <summary>
        /// Assumes fieldName is fully qualified.
        /// </summary>
        public static string GetParentFieldName(this cField field) =>
            field.Name.GetParentFieldName();

        /// <summary>
        /// Assumes fieldName is fully qualified.
        /// </summary>
        public static string GetParentFieldName(this string fieldName) =>
            fieldName.GetParentFieldNames().FirstOrDefault();

        /// <summary>
        /// Splits fully qualified field name into its parents.
        /// </summary>
        public static IEnumerable<string> GetParentFieldNames(this cField field, bool rootLast=true)
        {
            return field.Name.GetParentFieldNames(rootLast);
        }
        /// <summary>
        /// Splits fully qualified field name into its parents.
        /// </summary>
        public static IEnumerable<string> GetParentFieldNames(this string fieldName, bool rootLast=true)
        {
            // With rootLast, each pass cuts the name at its last "System.", so "aSystem.bSystem.c"
            // yields "aSystem.b" then "a". Without rootLast, the first cut leaves no separator, so
            // at most one name is yielded. Evaluation is deferred until enumerated.
            int i = -1;
            var nextFieldName = fieldName;
            while ((i = rootLast
                       ? nextFieldName.LastIndexOf("System.", StringComparison.Ordinal)
                       : nextFieldName.IndexOf("System.", StringComparison.Ordinal)) >= 0)
            {
                yield return nextFieldName = nextFieldName.Substring(0, i);
            }
        }
        /// <summary>
        /// Assumes fieldName is fully qualified.
        /// </summary>
        public static string GetLeafFieldName(this cField field) =>
            field.Name.GetLeafFieldName();

        /// <summary>
        /// Assumes fieldName is fully qualified.
        /// </summary>
        public static string GetLeafFieldName(this string fieldName)
        {
            int i = fieldName.LastIndexOf("System.", StringComparison.Ordinal);
            // A name without the separator is its own leaf.
            if (i < 0)
                return fieldName;
            int start = i + "System.".Length;
            return fieldName.Substring(start, fieldName.Length - start);
        }

    }
}
