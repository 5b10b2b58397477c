/*
 * Binds an untyped property to a named value of an XElement container. One constructor passes
 * ParseObjValuesByWrapper, so the type is decided from the element; the other passes
 * ParseObjValuesByValue, so it is decided from the value passed in. Extension methods set options
 * fluently.
 */
using System;
using System.Xml.Linq;
using Velrinex.Client.Common.Parsing.PropertyWrappers.Generic.Instruments;

namespace Velrinex.Client.Common.Parsing.PropertyWrappers.Generic
{
    public class GenericXElementProperty : GenericPropertyWrapperBase<XElement>
    {
        public GenericXElementProperty(XElement xElementContainer, string propertyName, Func<XElement, GenericPropertyTypes> typeDeterminatorFunc) : base(typeDeterminatorFunc)
        {
            PropertyWrapper = new XElementProperty<object>(xElementContainer, propertyName, ParseObjValuesByWrapper);
        }
        
        
        public GenericXElementProperty(XElement xElementContainer, string propertyName, Func<object, GenericPropertyTypes> typeDeterminatorFunc) : base(typeDeterminatorFunc)
        {
            PropertyWrapper = new XElementProperty<object>(xElementContainer, propertyName, ParseObjValuesByValue);
        }

        /// <summary>
        /// With SearchValueInAttributes set, reads the attribute named PropertyName. A missing
        /// attribute yields null, which parsing turns into a null result.
        /// </summary>
        protected override object ExtractObjValue(XElement property)
        {
            if (PropertyWrapper.SearchValueInAttributes)
            {
                var attr = property.Attribute(PropertyWrapper.PropertyName);
                if (attr == null) return null;
                return attr.Value;
            }
            return property.Value;
        }

        /// <summary>
        /// Hides the base property with a cast that holds because both constructors store an
        /// XElementProperty&lt;object&gt;.
        /// </summary>
        public new XElementProperty<object> PropertyWrapper
        {
            get { return (XElementProperty<object>) base.PropertyWrapper; }
            protected set { base.PropertyWrapper = value; }
        }
    }
    
    
    /// <summary>
    /// Both methods change the instance in place and return it for chaining; the new settings
    /// affect later parses.
    /// </summary>
    public static class GenericXElementPropertyHelpers  
    {
        public static GenericXElementProperty WithSearchValueInAttributes(this GenericXElementProperty genericXElementProperty, bool value)
        {
            genericXElementProperty.PropertyWrapper.SearchValueInAttributes = value;
            return genericXElementProperty;
        }
        
        public static GenericXElementProperty WithUseSafeConverters(this GenericXElementProperty genericXElementProperty, bool value)
        {
            genericXElementProperty.UseSafeConverters = value;
            return genericXElementProperty;
        }
    }
}
