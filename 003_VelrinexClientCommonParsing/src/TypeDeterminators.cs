/*
 * Builds a rule that picks a property's generic type from the "ValueType" attribute of an XML
 * element.
 */
using System;
using System.Xml.Linq;

using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic;
using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic.Instruments;

namespace Velrinex.Client.Common.Parsing
{
    public static class TypeDeterminators
    {
        private static Func<XElement, GenericPropertyTypes> ElementTypeDeterminator()
        {
            const string ValueTypeAttributeName = "ValueType";

            // Case-sensitive comparison against "System.DateTime"; a missing attribute yields null
            // through ?., so it, like any other value, gives Int32.
            return propertyContainer => propertyContainer.Attribute(ValueTypeAttributeName)?.Value == typeof(DateTime).FullName
                ? GenericPropertyTypes.DateTime
                : GenericPropertyTypes.Int32; 
        } 
    }
}
