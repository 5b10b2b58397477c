/*
 * Builds a string-keyed dictionary that pairs each key of a cFields collection with a new
 * CFieldDecorator wrapping its value.
 */
using Velrinex.Database;
using System.Collections.Generic;
using System.Linq;

namespace Velrinex.Client.Common.ServerExtensions
{
    public static class CFieldsHelpers
    {
        public static Dictionary<string, CFieldDecorator> ToFieldDecorators(this cFields cFields)
        {
            // ToDictionary throws if two entries share a key, and each call creates new
            // decorators.
            return cFields.ToDictionary(kvp => kvp.Key, kvp => new CFieldDecorator(kvp.Value));
        }
    }
}
