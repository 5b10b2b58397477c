/*
 * Builds the functions that generic properties call to choose a value type from an element's Type
 * attribute. The attribute is compared by string equality against .NET full type names, such as
 * System.DateTime. Each method returns a new lambda per call, and the lambdas keep no state.
 */
#pragma warning disable SA1516
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings.View.FormatConditions
{
    using System;
    using System.Xml.Linq;

    using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic.Instruments;

    public static class TypeDeterminators
    {
        #region Public Methods and Operators

        public static Func<XElement, GenericPropertyTypes> MinMax()
        {
            // Example: Type="System.DateTime" gives DateTime. A missing attribute leaves
            // instanceType null, which gives Int32. Any other name, such as "System.Decimal", also
            // falls through to Int32.
            return propertyContainer =>
            {
                var typeAttribute = propertyContainer.Attribute("Type");

                var instanceType = typeAttribute?.Value;

                if (instanceType == typeof(DateTime).FullName)
                {
                    return GenericPropertyTypes.DateTime;
                }

                return GenericPropertyTypes.Int32;
            };
        }

        public static Func<XElement, GenericPropertyTypes> ValueOneTwo()
        {
            // A missing, empty or whitespace-only Type gives String. Otherwise the checks run in
            // order: DateTime, TimeSpan, then an explicit "System.String". Anything unmatched,
            // such as "System.Int32", becomes Decimal.
            return propertyContainer =>
            {
                var attribute = propertyContainer.Attribute("Type")?.Value;

                if (string.IsNullOrWhiteSpace(attribute))
                {
                    return GenericPropertyTypes.String;
                }

                // String == is ordinal and case-sensitive, so "system.datetime" does not match and
                // ends up as Decimal.
                if (attribute == typeof(DateTime).FullName)
                {
                    return GenericPropertyTypes.DateTime;
                }

                if (attribute == typeof(TimeSpan).FullName)
                {
                    return GenericPropertyTypes.TimeSpan;
                }

                if (attribute == typeof(string).FullName)
                {
                    return GenericPropertyTypes.String;
                }

                return GenericPropertyTypes.Decimal;
            };
        }

        #endregion
    }
}
#pragma warning restore SA1516
