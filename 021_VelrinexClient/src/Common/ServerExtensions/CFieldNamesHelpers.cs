/*
 * Builds a new cFieldNames instance from any sequence of field-name strings by passing the whole
 * sequence to its AddRange method.
 */
using Velrinex.Client.Common.Utility.Helpers;
using Velrinex.Database;
using System.Collections.Generic;


namespace Velrinex.Client.Common.ServerExtensions
{
    public static class CFieldNamesHelpers
    {
        public static cFieldNames ToCFieldNames(this IEnumerable<string> fieldNameStrings)
        {
            var l = new cFieldNames();
            l.AddRange(fieldNameStrings);
            return l;
        }
    }
}
